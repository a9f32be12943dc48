/*
 * Plays the example end to end, one fact per job, mostly through Player, which starts a host,
 * sends text commands such as tap, drag and back, and keeps the printed screen as plain text. The
 * scripts keep their state in statics and the tests run one at a time, so each fact builds a new
 * Player. That clears the cloud saves, resets the sign-in and store flags, and restarts the host,
 * with any save built from Player.Save and Player.Solved. The assertions read three kinds of
 * output: the screen text; live objects reached through SceneManager and AudioManager; and the
 * save or the scores and achievements recorded on PlayGamesPlatform.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each played through the example's commands.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartFadesTheSplashThenShowsTopBarPacksAndMusic()
	{
		// The scene is built through Engine directly rather than through Player, so frames can be
		// stepped by hand; clearing isSetup matches what Player.Restart does before each start.
		Engine.Reset();
		CloudSaveScript.isSetup = false;
		SceneBuilder.Build();
		// After fifteen frames the splash title is mid-fade, so its alpha is held only to a band
		// of 0.3 to 0.7 rather than to an exact value.
		for (int i = 0; i < 15; i++)
		{
			Engine.Frame();
		}
		float alpha = SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.SPLASH).GetComponent<SplashController>().titleImage.GetComponent<Image>().color.a;
		Assert.InRange(alpha, 0.3f, 0.7f);

		// A new Player restarts the host and reads the first screen, where the splash title is
		// gone and the nine pack buttons, the top bar anchor and a single played music clip are
		// checked.
		Player player = new Player();
		Assert.DoesNotContain("titleImage", player.screen);
		Assert.Equal(9, player.Count("chapterButton"));
		Assert.Equal(0.92f, SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.TOP_BAR).GetComponent<RectTransform>().anchorMin.y, 3);
		Assert.Equal("music", AudioManager.instance.musicManager.GetComponent<AudioSource>().played.Single().name);
	}

	[Fact]
	public void PackListShowsProgressAndLockedNote()
	{
		Player player = new Player();
		player.CloseTutorial();
		// Contains and Count match raw screen text, so the newlines and two-space indents of the
		// printed layout are part of each expected string.
		Assert.Contains("chapterTitle \"PAKET - 01\"\n  progressFill (image)\n  progressText \"0%\"", player.screen);
		// Index 1 is the second pack; with nothing solved it stays locked and its note gives the
		// number of themes still needed.
		player.Tap("chapterButton", 1);
		Assert.Equal("Selesaikan 5 tema lagi untuk membuka paket ini", player.Text("lockedText"));
		// Both a tap on the panel and, below, the back command must dismiss the note.
		player.Tap("lockedPanel");
		Assert.Equal(0, player.Count("lockedText"));
		player.Tap("chapterButton", 1);
		player.Do("back");
		Assert.Equal(0, player.Count("lockedText"));
	}

	[Fact]
	public void ThemeListShowsThemesAndOpensTheGame()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.Tap("chapterButton", 0);
		Assert.Equal(10, player.Count("themeButton"));
		// Index 9 is the tenth and last theme button, and its progress reads 0/5 because no answer
		// is saved.
		Assert.Contains("themeTitle \"" + XmlController.GetThemeTitle(9) + "\"\n  progressFill (image)\n  progressText \"0/5\"", player.screen);
		player.Tap("themeButton", 2);
		Assert.Equal(XmlController.RetrieveDescription(2) + " | 0/5", player.Text("gameThemeText"));
		// The tiles are compared as sorted letters against every question's answer with asterisks
		// removed, because neither the shown order nor which question opens is asserted.
		Assert.Contains(XmlController.RetrieveQuestions(2), q => q.answer.Replace("*", "").OrderBy(c => c).SequenceEqual(player.Tiles.OrderBy(c => c)));
	}

	[Fact]
	public void PlayingSavesSolvedAnswersAndFinishesTheTheme()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.OpenTheme(0, 0);
		player.Solve(0);
		Assert.Equal(XmlController.RetrieveDescription(0) + " | 1/5", player.Text("gameThemeText"));
		// One solved answer moves the progress bars: bar 1 prints plain and bar 2 carries the 25%
		// tag.
		Assert.Contains("progressBar1 (image)\nprogressBar2 (image 25%)", player.screen);
		// The save is parsed back from PlayerPrefs, so the solved id must already be persisted
		// after a single answer.
		Assert.Equal(1, Player.SavedGame.GetObject("solvedQuestions").GetArray("0").Length);
		Assert.Equal("solved", AudioManager.instance.soundManager.GetComponent<AudioSource>().played.Single().name);
		// Four more solves finish all five questions: the fifth solved answer lifts hints from 10
		// to 11, and the leaderboards get one theme and five words.
		for (int i = 0; i < 4; i++)
		{
			player.Solve(0);
		}
		Assert.Equal(11, player.Hints);
		Assert.Contains("progressText \"5/5\"", player.screen);
		Assert.Equal(1, Player.Services.scores["LEADERBOARD_TOP_THEMES_ID"]);
		Assert.Equal(5, Player.Services.scores["LEADERBOARD_TOP_WORDS_ID"]);
	}

	[Fact]
	public void ShuffleReportsFromTheFifthAndSkipBreaksTheCombo()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.OpenTheme(0, 0);
		// The letters are sorted before shuffling, so the later check proves five shuffles only
		// reorder the tiles.
		string letters = string.Concat(player.Tiles.OrderBy(c => c));
		// Four shuffles report nothing and the fifth reports the achievement.
		for (int i = 0; i < 4; i++)
		{
			player.Tap("shuffleButton");
		}
		Assert.DoesNotContain("ACHIEVEMENT_LETTERS_SHUFFLE_ID", Player.Services.achievements);
		player.Tap("shuffleButton");
		Assert.Contains("ACHIEVEMENT_LETTERS_SHUFFLE_ID", Player.Services.achievements);
		Assert.Equal(letters, string.Concat(player.Tiles.OrderBy(c => c)));

		GameServicesManager services = SceneManager.instance.servicesManager.GetComponent<GameServicesManager>();
		player.Solve(0);
		Assert.Equal(1, services.combo);
		// A skip drops the combo from 1 to 0 and stays on the game screen, where tiles still
		// print.
		player.Tap("skipButton");
		Assert.Equal(0, services.combo);
		Assert.Contains("slot 0", player.screen);

		// Every order of one repeated letter is solved; the shuffle must still end.
		SceneManager.instance.GetControllerGameObject(ControllerIDs.ID.GAME_LETTERS).GetComponent<GameLettersController>().SetLettersContent(0, "AA");
		player.Tap("shuffleButton");
		Assert.Equal("AA", player.Tiles);
	}

	[Fact]
	public void WordListShowsSolvedAnswersAndGoesBack()
	{
		// A save with theme 0 fully solved starts without the tutorial, as the tutorial fact
		// checks, so theme 1 opens at once.
		Player player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0, 1, 2, 3, 4)));
		player.OpenTheme(0, 1);
		string answer = player.Solve(1);
		player.Tap("wordsListButton");
		// The word list prints the solved answer under id 01, and each of the other four questions
		// as "? ? ? ? ?".
		Assert.Contains("wordIdText \"01\"\nwordAnswerText \"" + answer + "\"", player.screen);
		Assert.Equal(4, player.Count("? ? ? ? ?"));
		player.Do("back");
		Assert.Contains("slot 0", player.screen);

		// Two backs reach the theme list; theme 0's list must reveal five answers, counted as all
		// answer texts minus the masked ones.
		player.Do("back");
		player.Tap("themeButton", 0);
		Assert.Equal(5, player.Count("wordAnswerText") - player.Count("? ? ? ? ?"));
		player.Do("back");
		Assert.Equal(10, player.Count("themeButton"));
	}

	[Fact]
	public void HintsRevealLettersRunOutAndComeFromVideos()
	{
		// Starting with one hint, a single use brings the count to 0 and reveals one letter, with
		// underscores for the rest.
		Player player = new Player(Player.Save(hints: 1));
		player.CloseTutorial();
		player.OpenTheme(0, 0);
		player.Tap("hintsButton");
		player.Tap("useHintButton");
		Assert.Equal(0, player.Hints);
		string shown = player.screen.Split('\n').Single(line => line.StartsWith("hintsText \"Petunjuk : "));
		Assert.Single(shown.Substring("hintsText \"Petunjuk : ".Length), char.IsLetter);
		Assert.Contains("_", shown);

		// At zero hints the panel shows the out-of-hints text without a use button; one watched
		// video adds a hint and brings the button back.
		player.Tap("hintsButton");
		Assert.Equal("Petunjuk habis", player.Text("outOfHintsText"));
		Assert.Equal(0, player.Count("useHintButton"));
		player.Tap("watchVideoButton");
		Assert.Equal(1, player.Hints);
		Assert.Equal("+1", player.Text("itemsObtainedText"));
		Assert.Equal(1, player.Count("useHintButton"));
		player.Tap("buyButton");
		Assert.Equal(1, player.Count("buy30Button"));

		XmlController.LoadXml();
		// Builds hintsUsed marking every letter index of every question in theme 1 as shown; an
		// answer of four letters after asterisks are removed gives ["0","1","2","3"].
		string allShown = "\"1\":{" + string.Join(",", XmlController.RetrieveQuestions(1).Select(q => "\"" + q.id + "\":["
			+ string.Join(",", Enumerable.Range(0, q.answer.Replace("*", "").Length).Select(i => "\"" + i + "\"")) + "]")) + "}";
		// Theme 0 has one solved answer only so the tutorial stays closed; opening theme 1, where
		// every letter is shown, must give the all-shown message and no use button.
		player = new Player(Player.Save(hintsUsed: allShown, solved: Player.Solved(new[] { 0 }, 0)));
		player.OpenTheme(0, 1);
		player.Tap("hintsButton");
		Assert.Equal("Petunjuk telah ditampilkan semuanya", player.Text("outOfHintsText"));
		Assert.Equal(0, player.Count("useHintButton"));
	}

	[Fact]
	public void StoreShowsThreePacksAndAnswersUnpaid()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.OpenTheme(0, 0);
		player.Tap("hintsButton");
		player.Tap("buyButton");
		foreach (string pack in new[] { "30", "100", "300" })
		{
			Assert.Equal(1, player.Count("buy" + pack + "Button \"" + pack + " PETUNJUK\""));
		}
		// The Player constructor left storePays false, so tapping the 300 pack adds nothing and
		// hints stay at 10.
		player.Tap("buy300Button");
		Assert.Equal(10, player.Hints);
		player.Tap("closeButton");
		Assert.Equal(1, player.Count("useHintButton"));
	}

	[Fact]
	public void SettingsToggleSoundAndMusicShowCreditsAndSignInFirst()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.Tap("settingsButton");
		// Sound and music start ON; one tap each turns both OFF, sets both AudioSource volumes to
		// 0 and saves soundOn as false.
		Assert.Equal("SUARA ON", player.Text("soundText"));
		player.Tap("soundButton");
		player.Tap("musicButton");
		Assert.Contains("soundIcon (image soundOff)\n  soundText \"SUARA OFF\"", player.screen);
		Assert.Contains("musicIcon (image musicOff)\n  musicText \"MUSIK OFF\"", player.screen);
		Assert.Equal(0f, AudioManager.instance.soundManager.GetComponent<AudioSource>().volume);
		Assert.Equal(0f, AudioManager.instance.musicManager.GetComponent<AudioSource>().volume);
		Assert.False(Player.SavedGame.GetBoolean("soundOn"));

		player.Tap("creditsButton");
		Assert.Equal(1, player.Count("creditsText"));
		Assert.Equal(0, player.Count("soundButton"));
		player.Tap("creditsBackButton");
		Assert.Equal(1, player.Count("soundButton"));

		// Sign-in results show only on standard error, so it is captured and restored in finally
		// even if a tap throws.
		StringWriter log = new StringWriter();
		TextWriter standardError = Console.Error;
		Console.SetError(log);
		try
		{
			// The log must hold an Authenticated line from before refuseSignIn is set and a Not
			// Authenticated line from the run after the restart.
			player.Tap("leaderboardsButton");
			PlayGamesPlatform.refuseSignIn = true;
			player.Restart();
			player.CloseTutorial();
			player.Tap("settingsButton");
			player.Tap("achievementsButton");
		}
		finally
		{
			Console.SetError(standardError);
		}
		// Splitting on both CR and LF lets whole lines match whatever newline the log used.
		string[] lines = log.ToString().Split('\r', '\n');
		Assert.Contains("Authenticated", lines);
		Assert.Contains("Not Authenticated", lines);

		// With storePays false the remove-ads button stays and no restore button appears.
		player.Tap("removeAdsButton");
		Assert.Equal(1, player.Count("removeAdsButton"));
		Assert.Equal(0, player.Count("restorePurchasesButton"));
	}

	[Fact]
	public void DailyRewardTicksTodayAndAddsItsHints()
	{
		Player player = new Player();
		player.CloseTutorial();
		Assert.Equal(1, player.Count("rewardWarningImage"));
		// A fresh start shows the badge; claiming day 1 adds one hint (10 to 11), ticks that day
		// and leaves four dailyBlackScreen entries.
		player.Tap("rewardButton");
		Assert.Equal("Hadiah", player.Text("titleText"));
		Assert.Equal(11, player.Hints);
		Assert.Equal("+1", player.Text("itemsObtainedText"));
		Assert.Contains("dailyImage (image day1)\n  dailyBar (image)\n  dailyHintText \"1\"\n  dailyTick (image)\ndailyImage (image day2)", player.screen);
		Assert.Equal(5, player.Count("dailyBlackScreen") + 1);

		// A streak of four from yesterday makes this day 5: hints go from 10 to 18, so that day
		// gives 8, and the rewards achievement is reported.
		player = new Player(Player.Save(rewardCount: 4));
		player.CloseTutorial();
		player.Tap("rewardButton");
		Assert.Equal(18, player.Hints);
		Assert.Contains("ACHIEVEMENT_REWARDS_CLAIMED_ID", Player.Services.achievements);
	}

	[Fact]
	public void TutorialTurnsPagesThenClosesAndComesBackFromHelp()
	{
		Player player = new Player();
		// The tutorial prints its page as (currentState n); three taps close it and help reopens
		// it at page 1.
		Assert.Contains("(currentState 1)", player.screen);
		player.Tap("MainTutorialPanel");
		Assert.Contains("(currentState 2)", player.screen);
		player.Tap("MainTutorialPanel");
		Assert.Contains("(currentState 3)", player.screen);
		player.Tap("MainTutorialPanel");
		Assert.Equal(0, player.Count("MainTutorialPanel"));
		player.Tap("helpButton");
		Assert.Contains("(currentState 1)", player.screen);
		Assert.Equal("Cara Bermain", player.Text("titleText"));

		// A save holding any solved answer starts with the tutorial closed.
		player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0)));
		Assert.Equal(0, player.Count("MainTutorialPanel"));
	}

	[Fact]
	public void BackKeyClosesTheTopOverlayAndQuitsAtThePackList()
	{
		Player player = new Player();
		// The first back only closes the tutorial; back from a theme list returns to the packs,
		// and only a back at the pack list sets Quit.
		player.Do("back");
		Assert.Equal(0, player.Count("MainTutorialPanel"));
		player.Tap("chapterButton", 0);
		player.Do("back");
		Assert.Equal(9, player.Count("chapterButton"));
		Assert.False(player.Quit);
		player.Do("back");
		Assert.True(player.Quit);
	}

	[Fact]
	public void ProgressAndSettingsComeBackOnTheNextStart()
	{
		Player player = new Player();
		player.CloseTutorial();
		player.Tap("rewardButton");
		player.Do("back");
		player.OpenTheme(0, 0);
		player.Solve(0);
		for (int i = 0; i < 2; i++)
		{
			player.Tap("hintsButton");
			player.Tap("useHintButton");
		}
		// The reward adds 1 and the two hint uses take 2, so hints end at 9; NotEqual(10) proves
		// they changed.
		int hints = player.Hints;
		Assert.NotEqual(10, hints);
		// storePays makes the remove-ads purchase pay; Restart leaves it set, only a new Player
		// clears it.
		UnityPurchasing.storePays = true;
		player.Tap("settingsButton");
		player.Tap("soundButton");
		player.Tap("musicButton");
		player.Tap("removeAdsButton");

		// The same player on a new install: it all comes back from the saved games.
		player.Restart(newInstall: true);
		// The fresh prefs file forces everything to come from the cloud save.
		AssertProgressBack(player, hints);

		// The saved games out of reach: it all comes back from the prefs.
		PlayGamesPlatform.cloudSaves.Clear();
		// With the cloud cleared and the prefs file kept, the same state must load from prefs
		// alone.
		player.Restart();
		AssertProgressBack(player, hints);
	}

	/// <summary>
	/// The rewardCount of 1 and the two hints used match the steps above; the volume of 0 shows the
	/// sound setting was applied and not only stored.
	/// </summary>
	static void AssertProgressBack(Player player, int hints)
	{
		Assert.Equal(0, player.Count("MainTutorialPanel"));
		Assert.Equal(hints, player.Hints);
		Assert.Equal(0, player.Count("rewardWarningImage"));
		Assert.Equal(1, CloudVariables.rewardCount);
		Assert.Equal(2, CloudVariables.GetTotalHintsUsed());
		Assert.False(CloudVariables.soundOn);
		Assert.False(CloudVariables.musicOn);
		Assert.True(CloudVariables.adsRemoved);
		Assert.Equal(0f, AudioManager.instance.soundManager.GetComponent<AudioSource>().volume);
		player.Tap("chapterButton", 0);
		Assert.Contains("progressText \"1/5\"", player.screen);
	}

	[Fact]
	public void ThemesHintsAndComboReportTheirAchievements()
	{
		// Themes 0 to 8 are fully solved and theme 9 has four of five; the hintsUsed entry under
		// "20" already holds four indexes, so one more use makes five.
		Player player = new Player(Player.Save(solved: Player.Solved(Enumerable.Range(0, 9), 0, 1, 2, 3, 4) + "," + Player.Solved(new[] { 9 }, 0, 1, 2, 3),
			hintsUsed: "\"20\":{\"0\":[\"0\",\"1\",\"2\",\"3\"]}"));
		player.OpenTheme(0, 9);
		// Finishing theme 9 makes ten themes and fifty words, enough for the 10-theme achievement
		// but not the 30.
		player.Solve(9);
		Assert.Contains("ACHIEVEMENT_THEMES_10_ID", Player.Services.achievements);
		Assert.DoesNotContain("ACHIEVEMENT_THEMES_30_ID", Player.Services.achievements);
		Assert.Equal(10, Player.Services.scores["LEADERBOARD_TOP_THEMES_ID"]);
		Assert.Equal(50, Player.Services.scores["LEADERBOARD_TOP_WORDS_ID"]);

		player.Do("back");
		// Pack 1, theme 0 is read as theme 10 by Solve, and theme button 1 later as theme 11, so
		// theme numbers run ten to a pack.
		player.OpenTheme(1, 0);
		player.Tap("hintsButton");
		player.Tap("useHintButton");
		Assert.Contains("ACHIEVEMENT_HINTS_5_ID", Player.Services.achievements);
		// The combo achievement is checked before each of nine solves, so it may only appear after
		// the last; five solves finish theme 10, then theme 11 opens.
		for (int i = 0; i < 9; i++)
		{
			Assert.DoesNotContain("ACHIEVEMENT_COMBO_10_ID", Player.Services.achievements);
			player.Solve(i < 5 ? 10 : 11);
			if (i == 4)
			{
				player.Tap("themeButton", 1);
			}
		}
		Assert.Contains("ACHIEVEMENT_COMBO_10_ID", Player.Services.achievements);
	}

	[Fact]
	public void TopBarShowsButtonsOrTitleHintsAndRewardBadge()
	{
		// A reward claimed today hides the badge; the top bar prints numbered buttons and the hint
		// count of 7.
		Player player = new Player(Player.Save(hints: 7, daysSinceReward: 0, solved: Player.Solved(new[] { 0 }, 0)));
		Assert.Contains("backButton \"<\"\n[10] settingsButton \"PENGATURAN\"\n[11] helpButton \"BANTUAN\"\n[12] rewardButton \"HADIAH\"\nhintsText \"7\"", player.screen);
		player.Tap("settingsButton");
		Assert.Equal("Pengaturan", player.Text("titleText"));
		Assert.Equal(0, player.Count("helpButton"));
		player.Do("back");
		Assert.Equal(0, player.Count("titleText"));

		// The default save puts the last reward one day back, so the badge shows.
		player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0)));
		Assert.Contains("rewardButton \"HADIAH\"\nrewardWarningImage (image)", player.screen);
	}
}
