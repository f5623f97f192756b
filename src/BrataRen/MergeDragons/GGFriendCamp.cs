namespace BrataRen.MergeDragons
{
    /// <summary>
    /// A friend's camp as the backend keeps it: the camp's save (a SaveData_Level as JSON) and the
    /// save of its dragons (JSON).
    /// </summary>
    public class GGFriendCamp
    {
        public readonly string HomeSaveData;
        public readonly string MonstersSaveData;

        public GGFriendCamp(string homeSaveData, string monstersSaveData)
        {
            HomeSaveData = homeSaveData;
            MonstersSaveData = monstersSaveData;
        }
    }
}
