using UnityEngine;

namespace BrataRen.Framework.Logger
{
	/// <summary>
	/// Writes lines tagged with the name of the class it was made for.
	/// </summary>
	public class LogWriter
	{
		private readonly string m_tag;

		public LogWriter(string i_tag)
		{
			m_tag = i_tag;
		}

		public void Info(string i_message)
		{
			Debug.Log("[" + m_tag + "] " + i_message);
		}
	}
}
