using UnityEngine;

/// <summary>
/// The window in which tome tips are shown; closing it in a level lets the level show its goal.
/// </summary>
public class NGUI_TomeTipDialog : MonoBehaviour
{
	public UILabel m_titleLabel;
	public UILabel m_textLabel;

	public void Show(TomeTip tip)
	{
		m_titleLabel.text = tip.Title;
		m_textLabel.text = tip.Text;
		gameObject.SetActive(true);
		Debug.Log("[Modal] TomeTip " + tip.ID + ": " + tip.Title + " - " + tip.Text);
	}

	public void ClosePressed()
	{
		gameObject.SetActive(false);
		if (Game.InLevelOrHome)
		{
			Singleton<InLevel_UIEventHandler>.Instance.OnTomeTipFinish();
		}
	}
}
