using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the built scene: runs the frames, hands it the player's taps, drags
/// and keys, and prints what the screen shows.
/// </summary>
public class Host
{
	public const string USAGE = "commands: tap N | drag A B | back | wait S | quit";
	const float MAX_SETTLE_SECONDS = 30f;

	readonly List<Button> buttons = new List<Button>();
	readonly List<GameObject> tiles = new List<GameObject>();

	/// <summary>
	/// A fresh world with the prefs kept in prefsFile, and the saved games in savesFile if one is
	/// named; runs until the screen is still.
	/// </summary>
	public static Host Start(string prefsFile, string savesFile = null)
	{
		Engine.Reset();
		PlayerPrefs.UseFile(prefsFile);
		if (savesFile != null)
		{
			PlayGamesPlatform.UseFile(savesFile);
		}
		SceneBuilder.Build();
		Host host = new Host();
		host.Settle();
		return host;
	}

	public bool Quit { get { return Application.quitRequested; } }

	static bool InputOpen { get { return SceneManager.instance.canvas.GetComponent<CanvasGroup>().blocksRaycasts; } }

	/// <summary>
	/// Runs frames until input is open and no clip or coroutine runs, at most 30 s of game time.
	/// </summary>
	void Settle()
	{
		float end = Time.time + MAX_SETTLE_SECONDS;
		do
		{
			Engine.Frame();
		}
		while ((Engine.Busy || !InputOpen) && Time.time < end && !Quit);
	}

	/// <summary>
	/// Carries out one command line and answers with its message, if any, and the screen.
	/// </summary>
	public string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string message = Execute(words);
		if (message != USAGE)
		{
			Settle();
		}
		return (message == null ? string.Empty : message + "\n") + Screen();
	}

	string Execute(string[] words)
	{
		int first = 0, second = 0;
		float seconds = 0f;
		if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out first))
		{
			if (first < 0 || first >= buttons.Count)
			{
				return "no button " + first;
			}
			return InputOpen ? Raise(() => buttons[first].onClick.Invoke()) : "input is blocked; wait";
		}
		if (words.Length == 3 && words[0] == "drag" && int.TryParse(words[1], out first) && int.TryParse(words[2], out second))
		{
			return InputOpen ? Drag(first, second) : "input is blocked; wait";
		}
		if (words.Length == 1 && words[0] == "back")
		{
			Input.ReleaseKey(KeyCode.Escape);
			return null;
		}
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
		{
			for (float end = Time.time + seconds; Time.time < end - 0.001f && !Quit;)
			{
				Engine.Frame();
			}
			return null;
		}
		return USAGE;
	}

	string Drag(int from, int to)
	{
		GameObject tile = tiles.FirstOrDefault(t => t.GetComponent<LetterDraggableBox>().currentPosition == from);
		GameLettersController letters = tile == null ? null : tile.GetComponent<LetterDraggableBox>().gameLettersPanel.GetComponent<GameLettersController>();
		if (letters == null || to < 0 || to >= letters.letterPlaceholdersList.Count)
		{
			return "no such slot";
		}
		PointerEventData pointer = new PointerEventData { position = letters.letterPlaceholdersList[to].GetComponent<RectTransform>().anchoredPosition };
		return Raise(() =>
		{
			tile.GetComponent<IBeginDragHandler>().OnBeginDrag(pointer);
			tile.GetComponent<IDragHandler>().OnDrag(pointer);
			tile.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
		});
	}

	/// <summary>
	/// Like the engine's event system, an exception in a handler is logged and play goes on.
	/// </summary>
	static string Raise(Action handler)
	{
		try
		{
			handler();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return null;
	}

	/// <summary>
	/// Every active object under the canvas with a text, an image or a button, siblings top to
	/// bottom then left to right; buttons are numbered, letter tiles show their slot.
	/// </summary>
	public string Screen()
	{
		buttons.Clear();
		tiles.Clear();
		StringBuilder screen = new StringBuilder();
		Print(SceneManager.instance.canvas.gameObject, 0, screen);
		return screen.ToString();
	}

	void Print(GameObject parent, int depth, StringBuilder screen)
	{
		IEnumerable<GameObject> children = parent.transform.Cast<Transform>().Select(child => child.gameObject).Where(child => child.activeSelf);
		foreach (GameObject child in children.OrderBy(SlotOrHeight).ThenBy(child => child.transform.position.x))
		{
			LetterDraggableBox tile = child.GetComponent<LetterDraggableBox>();
			if (tile != null)
			{
				tiles.Add(child);
				screen.Append(' ', depth * 2).Append("slot ").Append(tile.currentPosition).Append(": ").AppendLine(child.transform.GetChild(0).GetComponent<Text>().text);
				continue;
			}
			string line = Describe(child);
			if (line != null)
			{
				screen.Append(' ', depth * 2).AppendLine(line);
			}
			Print(child, line == null ? depth : depth + 1, screen);
		}
	}

	static float SlotOrHeight(GameObject child)
	{
		LetterDraggableBox tile = child.GetComponent<LetterDraggableBox>();
		return tile != null ? tile.currentPosition : -child.transform.position.y;
	}

	string Describe(GameObject obj)
	{
		Text text = obj.GetComponent<Text>();
		Image image = obj.GetComponent<Image>();
		Button button = obj.GetComponent<Button>();
		if (text == null && image == null && button == null)
		{
			return null;
		}
		StringBuilder line = new StringBuilder();
		if (button != null)
		{
			line.Append('[').Append(buttons.Count).Append("] ");
			buttons.Add(button);
		}
		line.Append(obj.name);
		if (text != null)
		{
			line.Append(" \"").Append(text.text.Replace("\n", " | ")).Append('"');
		}
		if (image != null)
		{
			line.Append(" (image");
			if (image.sprite != null)
			{
				line.Append(' ').Append(image.sprite.name);
			}
			if (image.color.a < 0.995f)
			{
				line.Append(' ').Append((int)Math.Round(image.color.a * 100f)).Append('%');
			}
			line.Append(')');
		}
		Animator animator = obj.GetComponent<Animator>();
		if (animator != null)
		{
			foreach (KeyValuePair<string, int> parameter in animator.Integers)
			{
				line.Append(" (").Append(parameter.Key).Append(' ').Append(parameter.Value).Append(')');
			}
		}
		return line.ToString();
	}
}
