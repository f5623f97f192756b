using BrataRen.Framework.Services;
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.CRMService;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.RemoteTime;

namespace BrataRen.MergeDragons
{
	/// <summary>
	/// Creates the app's services and hands them out. Init builds them afresh in a new
	/// ServiceLocator, which fills their dependencies and sends Awake, then Start.
	/// </summary>
	public static class GGServices
	{
		public static void Init()
		{
			ServiceLocator.Reset();
			ServiceLocator locator = ServiceLocator.Instance;

			locator.RegisterService<IPersistencyService>(new PlayerPrefsPersistencyService());
			locator.RegisterService(new GGTimerService());
			locator.RegisterService(new GGABTestService());
			locator.RegisterService<ISocialModuleFriendService>(new GGSocialFriendsService());
			locator.RegisterService<ICRMService>(new GGCRMService(new CRMServiceRedeemGiftImpl()));
			locator.RegisterService(new GGFacebookAdapter());
			// Last, so the others have added their sign-in listeners when it starts and signs in.
			locator.RegisterService(new GameBackendService());

			locator.InitializeServices();
		}

		public static IPersistencyService GetDB()
		{
			return ServiceLocator.Instance.GetService<IPersistencyService>();
		}

		public static GameBackendService GetGameBackendService()
		{
			return ServiceLocator.Instance.GetService<GameBackendService>();
		}

		public static GGABTestService GetABTestService()
		{
			return ServiceLocator.Instance.GetService<GGABTestService>();
		}

		public static GGTimerService GetTimerService()
		{
			return ServiceLocator.Instance.GetService<GGTimerService>();
		}

		public static ISocialModuleFriendService GetFriendService()
		{
			return ServiceLocator.Instance.GetService<ISocialModuleFriendService>();
		}

		public static ICRMService GetCRMService()
		{
			return ServiceLocator.Instance.GetService<ICRMService>();
		}

		public static GGFacebookAdapter GetFacebookAdapter()
		{
			return ServiceLocator.Instance.GetService<GGFacebookAdapter>();
		}
	}
}
