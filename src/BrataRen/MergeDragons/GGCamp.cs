using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>A friend's camp built from the camp map and the friend's saved camp.</summary>
    public class GGCamp : MonoBehaviour
    {
        private const string k_campLevelID = "Level_Home";

        public GGUserModel Owner;

        public void LoadCamp(GGUserModel user, GGFriendCamp campData)
        {
            Owner = user;

            LevelMap map = LevelMap.Load(k_campLevelID);
            Board board = Singleton<Board>.Instance;
            if (map != null)
            {
                board.Build(map);
            }

            SaveData_Level save = string.IsNullOrEmpty(campData.HomeSaveData) ? null : JsonUtility.FromJson<SaveData_Level>(campData.HomeSaveData);
            if (save != null && map != null)
            {
                board.RestoreFromSaveData(save);
            }

            Debug.Log("[Camp] Visiting " + user.CampName + ": " + board.GetAllObjects().Count + " objects, " + board.GetHealedCellCount() + " healed cells");
        }
    }
}
