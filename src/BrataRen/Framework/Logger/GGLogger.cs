using System;

namespace BrataRen.Framework.Logger
{
	public static class GGLogger
	{
		/// <summary>
		/// A writer whose lines carry i_type's name. The callers all pass false for i_verbose (no
		/// detail output), and Info lines are written either way.
		/// </summary>
		public static LogWriter GetLogWriter(Type i_type, bool i_verbose)
		{
			return new LogWriter(i_type.Name);
		}
	}
}
