using System.Collections.Generic;

namespace BrataRen.Framework.Context
{
	/// <summary>
	/// App-wide values in named contexts (e.g. "mdsettingsctx" for the A/B test settings).
	/// </summary>
	public class Context
	{
		private static Context s_instance;

		private readonly Dictionary<string, Dictionary<string, object>> m_contexts = new Dictionary<string, Dictionary<string, object>>();

		public static Context GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new Context();
			}
			return s_instance;
		}

		public void PutData(string i_contextName, string i_key, object i_value)
		{
			Dictionary<string, object> context;
			if (!m_contexts.TryGetValue(i_contextName, out context))
			{
				context = new Dictionary<string, object>();
				m_contexts[i_contextName] = context;
			}
			context[i_key] = i_value;
		}

		/// <summary>
		/// The value put under i_key, or i_defaultValue when there is none or it is not a T.
		/// </summary>
		public T GetData<T>(string i_contextName, string i_key, T i_defaultValue)
		{
			Dictionary<string, object> context;
			object value;
			if (m_contexts.TryGetValue(i_contextName, out context) && context.TryGetValue(i_key, out value) && value is T)
			{
				return (T)value;
			}
			return i_defaultValue;
		}
	}
}
