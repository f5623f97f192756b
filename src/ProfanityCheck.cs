using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks player-entered text (camp names) against the word list in Resources/ProfanityList.txt:
/// whole words, any case.
/// </summary>
public static class ProfanityCheck
{
	private const string k_wordListResource = "ProfanityList";

	private static HashSet<string> s_words;

	public static bool IsProfane(string i_text)
	{
		if (string.IsNullOrEmpty(i_text))
		{
			return false;
		}

		if (s_words == null)
		{
			LoadWords();
		}

		// Words are the runs of letters and digits; everything else separates them.
		int start = -1;
		for (int i = 0; i <= i_text.Length; i++)
		{
			bool isWordChar = i < i_text.Length && char.IsLetterOrDigit(i_text[i]);
			if (isWordChar && start < 0)
			{
				start = i;
			}
			else if (!isWordChar && start >= 0)
			{
				if (s_words.Contains(i_text.Substring(start, i - start)))
				{
					return true;
				}
				start = -1;
			}
		}
		return false;
	}

	private static void LoadWords()
	{
		s_words = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
		TextAsset wordList = Resources.Load<TextAsset>(k_wordListResource);
		foreach (string line in wordList.text.Split('\n'))
		{
			string word = line.Trim();
			if (word.Length > 0)
			{
				s_words.Add(word);
			}
		}
	}
}
