namespace BrataRen.MergeDragons
{
    /// <summary>A friend's camp save (SaveData_Level JSON) and dragons' save (JSON), from the backend.</summary>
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
