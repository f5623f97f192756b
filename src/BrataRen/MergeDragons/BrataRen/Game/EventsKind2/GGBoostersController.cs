using UnityEngine;

namespace BrataRen.MergeDragons.BrataRen.Game.EventsKind2
{
    /// <summary>
    /// The boosters of a score puzzle level: the one the player has picked to use next.
    /// </summary>
    public class GGBoostersController : Singleton<GGBoostersController>
    {
        GGBoosterType? m_selectedBooster;

        public GGBoosterType? SelectedBooster
        {
            get { return m_selectedBooster; }
        }

        public void Init()
        {
            DeselectBooster();
            Debug.Log("[Boosters] Ready");
        }

        public void SelectBooster(GGBoosterType booster)
        {
            m_selectedBooster = booster;
        }

        public void DeselectBooster()
        {
            m_selectedBooster = null;
        }
    }
}
