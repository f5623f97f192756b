// Stand-in for the NativeShare plugin (the device's share sheet): Share() keeps each shared text in Shared.
using System.Collections.Generic;

public class NativeShare
{
	public static readonly List<string> Shared = new List<string>();

	private string m_text = string.Empty;

	public NativeShare SetText(string text)
	{
		m_text = text;
		return this;
	}

	public void Share()
	{
		Shared.Add(m_text);
	}
}
