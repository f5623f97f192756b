/// <summary>A data loader's state after one call: StillLoading has it called again next frame.</summary>
public enum DataLoadStateID
{
    AllDataLoaded,
    StillLoading,
}
