using Newtonsoft.Json.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeDragons;

namespace BrataRen.Framework.Services.ABTest
{
	/// <summary>
	/// Asks the backend for the A/B test the player is registered to when it starts. With a test,
	/// its settings are stored and loaded to the app context; without one, or when the backend
	/// does not answer, the settings stored by an earlier launch are loaded instead.
	/// </summary>
	public class GGABTestService : AbstractService
	{
		private RegisteredABTest m_registeredTest;
		private bool m_loading;
		private bool m_loaded;

		public GGABTestService() : base("ABTestService")
		{
		}

		public override void Start()
		{
			m_loading = true;
			GameBackend.GameBackend.Call("GetRegisteredABTest", null,
				(JObject i_answer) => {
					JToken test = i_answer["Test"];
					m_registeredTest = (test == null || test.Type == JTokenType.Null) ? null : test.ToObject<RegisteredABTest>();
					m_loading = false;
					m_loaded = true;
					if (m_registeredTest != null)
					{
						logger.Info("Registered to A/B test " + m_registeredTest.TestName + ", variant " + m_registeredTest.VariantName);
						GGABTestUtils.PersistAndLoadToContextABTestConfigOnRegisterSuccess();
					}
					else
					{
						logger.Info("No A/B test registered");
						GGABTestUtils.ReadPersistedABTestConfigToContext();
					}
				},
				(GameBackendServiceException i_error) => {
					m_loading = false;
					logger.Info("A/B test registration failed: " + i_error.Message);
					GGABTestUtils.ReadPersistedABTestConfigToContext();
				});
		}

		public RegisteredABTest GetRegisteredTest()
		{
			return m_registeredTest;
		}

		public bool IsABTestLoading()
		{
			return m_loading;
		}

		public bool IsABTestLoaded()
		{
			return m_loaded;
		}
	}
}
