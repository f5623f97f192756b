// Stand-in for NGUI's UISprite: keeps its atlas sprite name and fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    private float m_fillAmount = 1f;

    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = Mathf.Clamp01(value); }
    }
}
