// Stand-in for NGUI's UILabel: keeps its text.
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
