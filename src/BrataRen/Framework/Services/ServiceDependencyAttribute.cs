using System;

namespace BrataRen.Framework.Services
{
	/// <summary>
	/// Marks a service field that the ServiceLocator fills with the service registered under
	/// ServiceType.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ServiceDependencyAttribute : Attribute
	{
		public Type ServiceType { get; private set; }

		public ServiceDependencyAttribute(Type i_serviceType)
		{
			ServiceType = i_serviceType;
		}
	}
}
