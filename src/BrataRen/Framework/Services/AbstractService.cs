using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services
{
	/// <summary>
	/// Base of every service the ServiceLocator holds. The locator fills the [ServiceDependency]
	/// fields, then sends Awake and then Start (by name, so a derived class may declare its own).
	/// </summary>
	public abstract class AbstractService
	{
		protected LogWriter logger;

		public string ServiceName { get; private set; }

		protected AbstractService(string i_serviceName)
		{
			ServiceName = string.IsNullOrEmpty(i_serviceName) ? GetType().Name : i_serviceName;
			logger = GGLogger.GetLogWriter(GetType(), false);
		}

		public virtual void Awake()
		{
		}

		public virtual void Start()
		{
		}
	}
}
