using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads the packs, themes and answers from Resources/Themes; a theme's number is chapter * 10 plus
/// its place in the chapter.
/// </summary>
public static class XmlController
{
	public const int TOTAL_CHAPTERS = 9;
	private const int THEMES_PER_CHAPTER = 10;

	private static List<XElement> themes;

	/// <summary>
	/// Loads the file once; later calls keep what was read.
	/// </summary>
	public static void LoadXml()
	{
		if (themes != null)
		{
			return;
		}

		TextAsset xmlAsset = Resources.Load<TextAsset>("Themes");
		themes = new List<XElement>();
		foreach (XElement chapter in XDocument.Parse(xmlAsset.text).Root.Elements("chapter"))
		{
			themes.AddRange(chapter.Elements("theme"));
		}
	}

	public static string GetThemeTitle(int theme)
	{
		return (string)themes[theme].Attribute("title");
	}

	public static string RetrieveDescription(int theme)
	{
		return (string)themes[theme].Attribute("description");
	}

	public static int CountTotalQuestions(int theme)
	{
		return RetrieveQuestions(theme).Count;
	}

	/// <summary>
	/// A new list at every call; ids are 0..n-1 in file order.
	/// </summary>
	public static List<Question> RetrieveQuestions(int theme)
	{
		List<Question> questions = new List<Question>();

		foreach (XElement answer in themes[theme].Elements("answer"))
		{
			questions.Add(new Question(questions.Count, answer.Value));
		}

		return questions;
	}

	/// <summary>
	/// Counts the chapter's themes whose every question is solved.
	/// </summary>
	public static int CountSolvedThemes(int chapter)
	{
		int solvedThemes = 0;

		for (int theme = chapter * THEMES_PER_CHAPTER; theme < (chapter + 1) * THEMES_PER_CHAPTER; theme++)
		{
			if (!CloudVariables.solvedQuestions.ContainsKey(theme))
			{
				continue;
			}

			bool solved = true;
			foreach (Question question in RetrieveQuestions(theme))
			{
				solved = solved && CloudVariables.solvedQuestions[theme].Contains(question.id);
			}

			if (solved)
			{
				solvedThemes++;
			}
		}

		return solvedThemes;
	}
}
