namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>The boosters of the score puzzle levels, one HUD button each.</summary>
    public enum GGBoosterType
    {
        Shovel,
        Bomb,
        Swapper
    }
}
