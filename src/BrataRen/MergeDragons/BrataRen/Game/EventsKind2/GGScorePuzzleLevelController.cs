using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>
    /// A score puzzle level: the player scores points with a limited number of moves.
    /// </summary>
    public class GGScorePuzzleLevelController : Singleton<GGScorePuzzleLevelController>
    {
        public const int k_startingMoves = 30;

        public int MovesLeft;
        public int StartingPoints;

        public void Init()
        {
            MovesLeft = k_startingMoves;
            StartingPoints = global::Game.Instance.CurrentLevel.Points;
            Debug.Log("[ScorePuzzle] " + global::Game.Instance.CurrentLevel.ID + ": " + MovesLeft + " moves");
        }
    }
}
