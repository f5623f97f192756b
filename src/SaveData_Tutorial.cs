using System;
using System.Collections.Generic;

/// <summary>
/// The tome tips already shown (filled by TomeTip.GetSaveDataObject).
/// </summary>
[Serializable]
public class SaveData_Tutorial
{
	public List<string> m_tipsShownBefore = new List<string>();
}
