using UnityEngine;

namespace BrataRen.MergeDragons
{
    /// <summary>A challenge level's clock; when it runs out, more time is offered for gems, else the level is lost.</summary>
    public class GGChallengeLevelController : Singleton<GGChallengeLevelController>
    {
        public enum TutorialState
        {
            None,
            ShowShopButton,
            Done
        }

        public const int k_timeBoostCostGems = 10;
        public const float k_timeAwardedSeconds = 60f;

        public TutorialState ShopTutorialState = TutorialState.None;

        float m_timeLeft;
        bool m_running;

        public float TimeLeftInSeconds
        {
            get { return m_timeLeft; }
        }

        public void Init(float timeLimitSeconds)
        {
            m_timeLeft = timeLimitSeconds;
            m_running = true;
            Debug.Log("[Challenge] " + timeLimitSeconds + " seconds");
        }

        public void SetAsDisabled()
        {
            m_running = false;
            m_timeLeft = 0f;
        }

        public int GetTimeBoostCost()
        {
            return k_timeBoostCostGems;
        }

        public float GetTimeAwarded()
        {
            return k_timeAwardedSeconds;
        }

        /// <summary>The player bought more time: the gems are charged, the time-up banner goes and the clock runs again; too few gems turn it down.</summary>
        public void OnExtraTimePurchased()
        {
            if (!Currencies.CanAfford(CurrencyID.Premium, k_timeBoostCostGems))
            {
                Currencies.ShowNotEnoughPremiumCurrency();
                OnExtraTimeCancelled();
                return;
            }
            Currencies.Charge(CurrencyID.Premium, k_timeBoostCostGems);
            m_timeLeft += k_timeAwardedSeconds;
            m_running = true;
            Singleton<InLevel_UIEventHandler>.Instance.TimeUpBanner.SetActive(false);
            Debug.Log("[Challenge] +" + k_timeAwardedSeconds + " seconds");
        }

        /// <summary>The player turned the extra time down: with the clock run out, the level is lost.</summary>
        public void OnExtraTimeCancelled()
        {
            if (m_timeLeft <= 0f && global::Game.Instance.CurrentLevel != null)
            {
                global::Game.Instance.Defeated();
            }
        }

        void Update()
        {
            if (!m_running || global::Game.Instance == null || global::Game.Instance.CurrentLevel == null
                || !global::Game.Instance.CurrentLevel.ShouldSimulateLevel())
            {
                return;
            }
            m_timeLeft -= Time.deltaTime;
            if (m_timeLeft <= 0f)
            {
                m_timeLeft = 0f;
                m_running = false;
                Debug.Log("[Challenge] Time is up");
                InLevel_UIEventHandler hud = Singleton<InLevel_UIEventHandler>.Instance;
                hud.TimeUpBanner.SetActive(true);
                hud.ShowBuyTimePopup();
            }
        }
    }
}
