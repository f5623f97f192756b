using Newtonsoft.Json.Linq;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeDragons;

namespace BrataRen.Framework.Services.ABTest
{
	/// <summary>
	/// When it starts, puts the settings stored by earlier launches in the app context, then asks the backend
	/// for the player's A/B test, whose settings are stored and put in the context.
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
			GGABTestUtils.ReadPersistedABTestConfigToContext();
			GameBackend.GameBackend.Call("GetRegisteredABTest", null,
				(JObject i_answer) => {
					m_registeredTest = i_answer["Test"].ToObject<RegisteredABTest>();
					m_loading = false;
					m_loaded = true;
					if (m_registeredTest != null)
					{
						logger.Info("Registered to A/B test " + m_registeredTest.TestName + ", variant " + m_registeredTest.VariantName);
						GGABTestUtils.PersistAndLoadToContextABTestConfigOnRegisterSuccess();
					}
				},
				(GameBackendServiceException i_error) => {
					m_loading = false;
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
