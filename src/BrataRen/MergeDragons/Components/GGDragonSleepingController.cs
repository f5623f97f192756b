using UnityEngine;

namespace BrataRen.MergeDragons.Components
{
	/// <summary>
	/// Dragon sleeping: how much work the camp's dragons can do before they sleep, from the stars
	/// earned (the mastery level).
	/// </summary>
	public class GGDragonSleepingController : MonoBehaviour
	{
		private string m_bestHomeLevelId = string.Empty;

		public void Init(bool inHome)
		{
			int workCapacity = SleepingTimeData.GetBaseWorkCapacityAtStarCount(LevelDataManager.TotalStarsEarned, MergeDragonsAppConfig.GetWorkCapacityVariant());
			Debug.Log("[Sleep] " + (inHome ? "camp " + m_bestHomeLevelId : "world map") + ": work capacity " + workCapacity);
		}

		/// <summary>
		/// Takes the home just entered as the one the sleep state is kept for.
		/// </summary>
		public void RefreshBestHomeSaveData()
		{
			m_bestHomeLevelId = Game.Instance.CurrentLevel.ID;
		}
	}
}
