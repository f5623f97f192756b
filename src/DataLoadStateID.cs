/// <summary>
/// What a data loader reports after one call: AllDataLoaded moves the loading sequence on to the
/// next script, StillLoading has the same loader called again on the next frame.
/// </summary>
public enum DataLoadStateID
{
    AllDataLoaded,
    StillLoading,
}
