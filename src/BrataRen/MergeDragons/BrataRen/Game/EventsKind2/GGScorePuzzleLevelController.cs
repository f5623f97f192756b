using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>The score puzzle HUD of a score puzzle event level.</summary>
    public class GGScorePuzzleLevelController : Singleton<GGScorePuzzleLevelController>
    {
        public void Init()
        {
            Debug.Log("[ScorePuzzle] " + global::Game.Instance.CurrentLevel.ID);
        }
    }
}
