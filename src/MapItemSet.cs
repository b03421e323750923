/// <summary>
/// One item-set row: three patterns of 17 integers each, exposed as Pattern0 to Pattern2 with
/// private setters. GetData reads one cell by pattern and column; a pattern outside 0 to 2 or a
/// column outside 0 to 16 throws.
/// </summary>
public class MapItemSet
{
    public string ID { get; private set; }

    int[][] patterns;

    public MapItemSet()
    {
        patterns = new int[3][];
        for (int i = 0; i < patterns.Length; i++) {
            patterns[i] = new int[17];
        }
    }

    public int[] Pattern0
    {
        get { return patterns[0]; }
        private set { patterns[0] = value; }
    }
    public int[] Pattern1
    {
        get { return patterns[1]; }
        private set { patterns[1] = value; }
    }
    public int[] Pattern2
    {
        get { return patterns[2]; }
        private set { patterns[2] = value; }
    }

    public int GetData(int pattern, int column)
    {
        return patterns[pattern][column];
    }
}
