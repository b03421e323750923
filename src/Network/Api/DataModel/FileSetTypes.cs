/*
 * Assigns fixed codes to download file sets and territory periods, each starting with Dummy at 0.
 */
namespace Network.Api.DataModel
{
    public enum DownloadFileset
    {
        Dummy = 0,
        Movie = 1,
        Tutorial = 2,
        OtherFiles = 3,
        OtherFilesVersion = 103,
    }

    public enum TerritoryPeriod
    {
        Dummy = 0,
        Current = 1,
        Preview = 2,
    }
}
