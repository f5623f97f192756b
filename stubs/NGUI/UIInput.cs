// Stand-in for NGUI's UIInput: a text field; its value is cut at characterLimit and shown on its label
// (the default text while it is empty).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit;

    private string m_value = string.Empty;
    private string m_defaultText = string.Empty;

    public string value
    {
        get { return m_value; }
        set
        {
            string v = value ?? string.Empty;
            if (characterLimit > 0 && v.Length > characterLimit)
            {
                v = v.Substring(0, characterLimit);
            }
            m_value = v;
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get { return m_defaultText; }
        set
        {
            m_defaultText = value;
            UpdateLabel();
        }
    }

    private void UpdateLabel()
    {
        if (label != null)
        {
            label.text = string.IsNullOrEmpty(m_value) ? m_defaultText : m_value;
        }
    }
}
