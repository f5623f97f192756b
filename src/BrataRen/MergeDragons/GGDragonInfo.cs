using System;

namespace BrataRen.MergeDragons
{
    /// <summary>One dragon as the dragon book lists it: the player's own (with its Monster) or a friend's.</summary>
    [Serializable]
    public class GGDragonInfo
    {
        public string prefabName;
        public string firstName;
        public bool isSummoned;
        public string levelId;
        [NonSerialized]
        public Monster monster;
    }
}
