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

		/// <summary>i_serviceName tags the service's log lines; null takes the class name.</summary>
		protected AbstractService(string i_serviceName)
		{
			logger = new LogWriter(i_serviceName ?? GetType().Name);
		}

		public virtual void Awake()
		{
		}

		public virtual void Start()
		{
		}
	}
}
