using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example through its own commands and reads what it prints.
/// </summary>
public class Player
{
	public string prefsFile = NewPrefsFile();
	Host host;
	public string screen;

	/// <summary>
	/// A first start; a given save is written into the prefs file, and one for the cloud into the
	/// saved games, before it.
	/// </summary>
	public Player(string save = null, bool firstTime = false, string cloud = null)
	{
		PlayGamesPlatform.cloudSaves.Clear();
		if (cloud != null)
		{
			PlayGamesPlatform.cloudSaves[CloudVariables.SAVE_NAME] = System.Text.Encoding.ASCII.GetBytes(cloud);
		}
		PlayGamesPlatform.refuseSignIn = false;
		UnityPurchasing.storePays = false;
		if (save != null)
		{
			File.WriteAllText(prefsFile, "{\"" + CloudVariables.SAVE_NAME + "\":" + System.Text.Json.JsonSerializer.Serialize(save) + ",\"IsFirstTime\":" + (firstTime ? 1 : 0) + "}");
		}
		Restart();
	}

	/// <summary>
	/// A new start of the app: fresh statics; the cloud stays, and so does the prefs file unless
	/// this is a new install.
	/// </summary>
	public void Restart(bool newInstall = false)
	{
		if (newInstall)
		{
			prefsFile = NewPrefsFile();
		}
		CloudSaveScript.isSetup = false;
		CloudSaveScript.isSignedIn = false;
		host = Host.Start(prefsFile);
		screen = host.Screen();
	}

	static string NewPrefsFile()
	{
		return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	}

	public static string Save(int hints = 10, string solved = "", string hintsUsed = "", int daysSinceReward = 1, int rewardCount = 0, bool adsRemoved = false)
	{
		return "{\"adsRemoved\":" + adsRemoved.ToString().ToLower() + ",\"solvedQuestions\":{" + solved + "},\"hintsUsed\":{" + hintsUsed
			+ "},\"hints\":" + hints + ",\"lastReward\":\"" + DateTime.Now.AddDays(-daysSinceReward) + "\",\"rewardCount\":" + rewardCount + ",\"soundOn\":true,\"musicOn\":true}";
	}

	/// <summary>
	/// JSON entries for themes with the given question ids solved, such as "0":["1","2"].
	/// </summary>
	public static string Solved(IEnumerable<int> themes, params int[] ids)
	{
		return string.Join(",", themes.Select(theme => "\"" + theme + "\":[" + string.Join(",", ids.Select(id => "\"" + id + "\"")) + "]"));
	}

	public static PlayGamesPlatform Services { get { return (PlayGamesPlatform)Social.Active; } }

	public bool Quit { get { return host.Quit; } }

	public void Do(string command)
	{
		screen = host.Run(command);
	}

	public int Button(string name, int index = 0)
	{
		return int.Parse(Regex.Matches(screen, @"\[(\d+)\] " + name + @"\b")[index].Groups[1].Value);
	}

	public void Tap(string name, int index = 0)
	{
		Do("tap " + Button(name, index));
	}

	public string Text(string name)
	{
		return Regex.Matches(screen, @"\b" + name + " \"([^\"]*)\"").Last().Groups[1].Value;
	}

	public int Hints { get { return int.Parse(Text("hintsText")); } }

	public int Count(string name)
	{
		return Regex.Matches(screen, Regex.Escape(name)).Count;
	}

	public void CloseTutorial()
	{
		for (int i = 0; i < 3; i++)
		{
			Tap("MainTutorialPanel");
		}
	}

	public void OpenTheme(int chapter, int theme)
	{
		Tap("chapterButton", chapter);
		Tap("themeButton", theme);
	}

	public string Tiles { get { return string.Concat(Regex.Matches(screen, @"slot \d+: (\w)").Select(m => m.Groups[1].Value)); } }

	/// <summary>
	/// Drags the shown tiles of the theme's question into the answer, left to right.
	/// </summary>
	public string Solve(int theme)
	{
		List<char> tiles = Tiles.ToList();
		string answer = XmlController.RetrieveQuestions(theme).Select(q => q.answer.Replace("*", "")).Single(a => a.OrderBy(c => c).SequenceEqual(tiles.OrderBy(c => c)));
		for (int i = 0; i < answer.Length; i++)
		{
			if (tiles[i] != answer[i])
			{
				int j = tiles.FindIndex(i + 1, c => c == answer[i]);
				tiles.Insert(i, tiles[j]);
				tiles.RemoveAt(j + 1);
				Do("drag " + j + " " + i);
			}
		}
		return answer;
	}

	public static Boomlagoon.JSON.JSONObject SavedGame { get { return Boomlagoon.JSON.JSONObject.Parse(PlayerPrefs.GetString(CloudVariables.SAVE_NAME)); } }

	public static int AdsShown { get { return Advertisement.shownCount; } }
}
