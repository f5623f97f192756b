using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>A score puzzle level: points scored with a limited number of moves.</summary>
    public class GGScorePuzzleLevelController : Singleton<GGScorePuzzleLevelController>
    {
        public const int k_startingMoves = 30;

        public int MovesLeft;

        public void Init()
        {
            MovesLeft = k_startingMoves;
            Debug.Log("[ScorePuzzle] " + global::Game.Instance.CurrentLevel.ID + ": " + MovesLeft + " moves");
        }
    }
}
