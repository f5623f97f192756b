using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>The booster the player picked to use next in a score puzzle level.</summary>
    public class GGBoostersController : Singleton<GGBoostersController>
    {
        public GGBoosterType? SelectedBooster;

        public void Init()
        {
            DeselectBooster();
            Debug.Log("[Boosters] Ready");
        }

        public void DeselectBooster()
        {
            SelectedBooster = null;
        }
    }
}
