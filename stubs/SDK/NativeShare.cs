// Stand-in for the NativeShare plugin (the device's share sheet). Share() opens the sheet, which
// here records what was shared in Shared so a test or run can read it.
using System.Collections.Generic;

public class NativeShare
{
	public class ShareRecord
	{
		public string Subject;
		public string Text;
	}

	public static readonly List<ShareRecord> Shared = new List<ShareRecord>();

	private string m_subject = string.Empty;
	private string m_text = string.Empty;

	public NativeShare SetSubject(string subject)
	{
		m_subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		m_text = text;
		return this;
	}

	public void Share()
	{
		Shared.Add(new ShareRecord { Subject = m_subject, Text = m_text });
	}

	public static void Reset()
	{
		Shared.Clear();
	}
}
