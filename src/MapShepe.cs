/// <summary>
/// One shape row: three patterns of 11 string cells each, exposed as Pattern0 to Pattern2.
/// GetDataString returns a cell as stored, while GetData parses it as an int and returns 0 for text
/// such as "-" or for an empty or null cell; indexes outside 3 patterns or 11 columns throw.
/// </summary>
public class MapShepe
{
    public string ID { get; private set; }

    string[][] patterns;

    public MapShepe()
    {
        patterns = new string[3][];
        for (int i = 0; i < patterns.Length; i++) {
            patterns[i] = new string[11];
        }
    }

    public string[] Pattern0
    {
        get { return patterns[0]; }
        private set { patterns[0] = value; }
    }
    public string[] Pattern1
    {
        get { return patterns[1]; }
        private set { patterns[1] = value; }
    }
    public string[] Pattern2
    {
        get { return patterns[2]; }
        private set { patterns[2] = value; }
    }

    public int GetData(int pattern, int column)
    {
        int num;
        if (!int.TryParse(patterns[pattern][column], out num)) {
            num = 0;
        }
        return num;
    }

    public string GetDataString(int pattern, int column)
    {
        return patterns[pattern][column];
    }
}
