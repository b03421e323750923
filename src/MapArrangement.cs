/// <summary>
/// Pairs one map-shape table and one item-set table, each a CSVPerser keyed by string ID.
/// </summary>
public class MapArrangement
{
    public CSVPerser<string, MapShepe> Shapes { get; set; }
    public CSVPerser<string, MapItemSet> ItemSets { get; set; }

    public MapArrangement()
    {
        Shapes = new CSVPerser<string, MapShepe>();
        ItemSets = new CSVPerser<string, MapItemSet>();
    }
}
