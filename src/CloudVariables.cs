/*
 * Holds the game's progress and settings as static fields, along with the JSON key names used to
 * save them. Init sets the defaults and must run before any other member, because it creates the
 * dictionaries. Each mutator changes a field and then calls CloudSaveScript.instance.SaveData, so
 * every change is persisted.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class CloudVariables
{
  /// <summary>
  /// Used by CloudSaveScript both as the PlayerPrefs key and as the saved-game name.
  /// </summary>
  public static string SAVE_NAME = "TebakKata";

  public static string DATA_ADS_REMOVED = "adsRemoved";
  public static string DATA_SOLVED_QUESTIONS = "solvedQuestions";
  public static string DATA_HINTS = "hints";
  public static string DATA_HINTS_USED = "hintsUsed";

  public static string DATA_LAST_REWARD = "lastReward";
  public static string DATA_REWARD_COUNT = "rewardCount";

  public static string DATA_SOUND_ON = "soundOn";
  public static string DATA_MUSIC_ON = "musicOn";

  public static bool adsRemoved;

  /// <summary>
  /// Theme number → list of solved question numbers.
  /// </summary>
  public static Dictionary<int, List<int>> solvedQuestions;

  /// <summary>
  /// Theme number → question number → list of the letter values recorded by AddHintUsed.
  /// </summary>
  public static Dictionary<int, Dictionary<int, List<int>>> hintsUsed;

  public static int hints;

  public static DateTime lastReward;
  public static int rewardCount;

  public static bool soundOn;
  public static bool musicOn;

  public static void Init()
  {
    adsRemoved = false;

    solvedQuestions = new Dictionary<int, List<int>>();

    hintsUsed = new Dictionary<int, Dictionary<int, List<int>>>();

    hints = 10;

    // Starts one day before now.
    lastReward = DateTime.Now - new TimeSpan(1, 0, 0, 0);
    rewardCount = 0;

    soundOn = true;
    musicOn = true;
  }

  /// <summary>
  /// Parses a save string and adds up the array lengths under solvedQuestions; for example, arrays
  /// with 3 and 2 entries give 5. CloudSaveScript uses this count to compare copies.
  /// </summary>
  public static int CountSolvedQuestions(string saveData)
  {
    JSONObject jObject = JSONObject.Parse(saveData);
    JSONObject jSolvedQuestions = jObject.GetObject(DATA_SOLVED_QUESTIONS);

    int count = 0;

    foreach (KeyValuePair<string, JSONValue> entry in jSolvedQuestions)
    {
      count += jSolvedQuestions.GetArray(entry.Key).Length;
    }

    return count;
  }

  /// <summary>
  /// Gives the same count over the in-memory dictionary.
  /// </summary>
  public static int CountSolvedQuestions()
  {
    int count = 0;

    foreach (int theme in solvedQuestions.Keys)
    {
      count += solvedQuestions[theme].Count;
    }

    return count;
  }

  /// <summary>
  /// Returns the stored list itself, or null when the theme or question has no hints recorded.
  /// </summary>
  public static List<int> GetHintsUsed(int theme, int question)
  {
    if (hintsUsed.ContainsKey(theme))
    {
      if (hintsUsed[theme].ContainsKey(question))
      {
        return hintsUsed[theme][question];
      }
    }

    return null;
  }

  public static int GetTotalHintsUsed()
  {
    int count = 0;

    foreach (int theme in hintsUsed.Keys)
    {
      foreach (int question in hintsUsed[theme].Keys)
      {
        count += hintsUsed[theme][question].Count;
      }
    }

    return count;
  }

  public static void RemoveAds()
  {
    adsRemoved = true;
    CloudSaveScript.instance.SaveData();
  }

  public static void UpdateSound()
  {
    soundOn = !soundOn;

    CloudSaveScript.instance.SaveData();
  }

  public static void UpdateMusic()
  {
    musicOn = !musicOn;

    CloudSaveScript.instance.SaveData();
  }

  public static void SaveNewSolvedQuestion(int theme, int question)
  {
    if (!solvedQuestions.ContainsKey(theme))
    {
      solvedQuestions.Add (theme, new List<int>());
    }

    solvedQuestions[theme].Add(question);

    CloudSaveScript.instance.SaveData();
  }

  public static void AddHints(int hintsObtained)
  {
    hints += hintsObtained;

    CloudSaveScript.instance.SaveData();
  }

  /// <summary>
  /// Creates the theme and question entries when missing, records the letter, then spends one hint.
  /// </summary>
  public static void AddHintUsed(int theme, int question, int letter)
  {
    if (hintsUsed.ContainsKey(theme))
    {
      if (!hintsUsed[theme].ContainsKey(question))
      {
        hintsUsed[theme].Add(question, new List<int>());
      }
    }
    else
    {
      hintsUsed.Add(theme, new Dictionary<int, List<int>>());
      hintsUsed[theme].Add(question, new List<int>());
    }

    hintsUsed[theme][question].Add(letter);

    hints -= 1;

    CloudSaveScript.instance.SaveData();
  }

  public static void ClaimDailyRewards (int rewardId, int hintsObtained)
  {
    lastReward = DateTime.Now;
    // Set to rewardId rather than incremented.
    rewardCount = rewardId;

    hints += hintsObtained;

    CloudSaveScript.instance.SaveData();
  }
}
