/*
 * Saves and restores each object definition's discovery state. GetSaveDataObject copies every
 * entry of MatchObjectDefinition.Definitions into a name-keyed dictionary.
 * InitObjectDefStateFromSaveData writes the saved states back onto the live definitions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The discovery state of each object definition, by its name.
/// </summary>
[Serializable]
public class SaveData_ObjectDefState
{
	public Dictionary<string, DiscoveryItemStateID> m_discoveryStates = new Dictionary<string, DiscoveryItemStateID>();

	public static SaveData_ObjectDefState GetSaveDataObject()
	{
		SaveData_ObjectDefState data = new SaveData_ObjectDefState();
		foreach (KeyValuePair<string, MatchObjectDefinition> def in MatchObjectDefinition.Definitions)
		{
			data.m_discoveryStates[def.Key] = def.Value.m_discoveryState;
		}
		return data;
	}

	public void InitObjectDefStateFromSaveData()
	{
		foreach (KeyValuePair<string, DiscoveryItemStateID> state in m_discoveryStates)
		{
			// Saved names with no current definition are skipped, so an unknown name is ignored
			// instead of throwing KeyNotFoundException.
			if (MatchObjectDefinition.Definitions.ContainsKey(state.Key))
			{
				MatchObjectDefinition.Definitions[state.Key].m_discoveryState = state.Value;
			}
		}
	}
}
