// Stand-in for the NativeShare plugin (the device's share sheet): there is no share sheet here, and the
// caller logs the text it shares.
public class NativeShare
{
	public NativeShare SetText(string text)
	{
		return this;
	}

	public void Share()
	{
	}
}
