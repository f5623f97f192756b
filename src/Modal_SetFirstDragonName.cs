using System;
using UnityEngine;

/// <summary>
/// Dialog naming the player's first dragon; the typed name is given to the dragon on Okay.
/// </summary>
public class Modal_SetFirstDragonName : MonoBehaviour
{
	public UIInput m_nameInput;

	private Monster m_monster;
	private Action m_onDone;

	public void ShowFor(Monster monster, Action onDone)
	{
		m_monster = monster;
		m_onDone = onDone;
		m_nameInput.value = monster.FirstName;
		gameObject.SetActive(true);
		Debug.Log("[Modal] SetFirstDragonName: " + monster.FirstName);
	}

	public void OnOkayPressed()
	{
		string name = m_nameInput.value.Trim();
		if (name.Length > 0)
		{
			m_monster.FirstName = name;
		}
		Debug.Log("[Modal] SetFirstDragonName: named " + m_monster.FirstName);
		gameObject.SetActive(false);
		if (m_onDone != null)
		{
			m_onDone();
		}
	}
}
