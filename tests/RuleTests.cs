/*
 * Pins down the rules the jobs rest on; each fact drives related cases through new Player
 * instances and reads CloudVariables, the saved prefs, the cloud bytes on PlayGamesPlatform or the
 * ad counter. Player's constructor clears the cloud and resets storePays and refuseSignIn, so each
 * new Player within a fact starts from those defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules the jobs rest on, related cases together.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Decodes the cloud save as ASCII, the same encoding Player uses to write it.
	/// </summary>
	static string Cloud { get { return Encoding.ASCII.GetString(PlayGamesPlatform.cloudSaves[CloudVariables.SAVE_NAME]); } }

	[Fact]
	public void QuestionsComeAsANewListWithIdsInFileOrder()
	{
		// Clearing the returned list must leave five questions on the next call, so each call
		// returns a new list.
		XmlController.LoadXml();
		List<Question> questions = XmlController.RetrieveQuestions(0);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, questions.Select(q => q.id));
		Assert.Equal("APEL", questions[0].answer);
		questions.Clear();
		Assert.Equal(5, XmlController.RetrieveQuestions(0).Count);
	}

	[Fact]
	public void OnlyFullySolvedThemesCountAndOpenPacks()
	{
		// Only the six fully solved themes count: pack 1 shows 60% and pack 2 shows 0%, though
		// themes 6 and 10 have four answers each. Six full themes leave the third pack four short.
		Player player = new Player(Player.Save(solved: Player.Solved(Enumerable.Range(0, 6), 0, 1, 2, 3, 4) + "," + Player.Solved(new[] { 6, 10 }, 0, 1, 2, 3)));
		Assert.Equal(6, XmlController.CountSolvedThemes(0));
		Assert.Equal(0, XmlController.CountSolvedThemes(1));
		Assert.Contains("PAKET - 01\"\n  progressFill (image)\n  progressText \"60%\"\n[1] chapterButton\n  chapterTitle \"PAKET - 02\"\n  progressFill", player.screen);
		player.Tap("chapterButton", 2);
		Assert.Equal("Selesaikan 4 tema lagi untuk membuka paket ini", player.Text("lockedText"));
	}

	[Fact]
	public void EveryFifthSolvedAnswerGivesAHintAndResetsTheBars()
	{
		// Four saved answers put the fifth bar at 25%; the fifth solve adds a hint (10 to 11) and
		// tags all five bars, and the sixth adds none while the bars restart.
		Player player = new Player(Player.Save(solved: Player.Solved(new[] { 1 }, 0, 1, 2, 3)));
		player.OpenTheme(0, 0);
		Assert.Contains("progressBar4 (image)\nprogressBar5 (image 25%)", player.screen);
		player.Solve(0);
		Assert.Equal(11, player.Hints);
		Assert.Equal(5, player.Count("(image 25%)"));
		player.Solve(0);
		Assert.Equal(11, player.Hints);
		Assert.Contains("progressBar1 (image)\nprogressBar2 (image 25%)", player.screen);
	}

	[Fact]
	public void DailyStreakGoesOnFromYesterdayWaitsTodayAndRestartsAfterAGap()
	{
		// A streak of two from yesterday moves to day 3: hints go from 10 to 14 and rewardCount
		// becomes 3.
		Player player = new Player(Player.Save(rewardCount: 2, solved: Player.Solved(new[] { 0 }, 0)));
		player.Tap("rewardButton");
		Assert.Equal(14, player.Hints);
		Assert.Equal(3, CloudVariables.rewardCount);
		Assert.Equal(2, player.Count("dailyBlackScreen"));

		// Claiming again the same day adds nothing and keeps three ticks.
		player = new Player(Player.Save(daysSinceReward: 0, rewardCount: 3, solved: Player.Solved(new[] { 0 }, 0)));
		player.Tap("rewardButton");
		Assert.Equal(10, player.Hints);
		Assert.Equal(3, player.Count("dailyTick"));

		// A three-day gap restarts the streak: day 1 adds one hint and rewardCount becomes 1.
		player = new Player(Player.Save(daysSinceReward: 3, rewardCount: 3, solved: Player.Solved(new[] { 0 }, 0)));
		player.Tap("rewardButton");
		Assert.Equal(11, player.Hints);
		Assert.Equal(1, CloudVariables.rewardCount);
	}

	[Fact]
	public void BackKeyFollowsTheTopBarOrder()
	{
		// Back from credits returns to settings, and the next back closes them; in the game, back
		// closes the hint panel first, then returns to the themes and resets the combo.
		Player player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0)));
		player.Tap("settingsButton");
		player.Tap("creditsButton");
		player.Do("back");
		Assert.Equal(1, player.Count("soundButton"));
		player.Do("back");
		Assert.Equal(0, player.Count("soundButton"));

		player.OpenTheme(0, 1);
		player.Solve(1);
		player.Tap("hintsButton");
		player.Do("back");
		Assert.Equal(0, player.Count("useHintButton"));
		Assert.Contains("slot 0", player.screen);
		player.Do("back");
		Assert.Equal(10, player.Count("themeButton"));
		Assert.Equal(0, SceneManager.instance.servicesManager.GetComponent<GameServicesManager>().combo);
	}

	[Fact]
	public void SavedGamesMergeByTheirRules()
	{
		// Prefs alone load 7 hints, and changing a setting writes them to the cloud.
		Player player = new Player(Player.Save(hints: 7));
		Assert.Equal(7, CloudVariables.hints);
		player.Tap("MainTutorialPanel");
		player.Do("back");
		player.Tap("settingsButton");
		player.Tap("soundButton");
		Assert.Equal(7, Boomlagoon.JSON.JSONObject.Parse(Cloud).GetNumber("hints"));

		string cloud = Player.Save(hints: 42, solved: Player.Solved(new[] { 0 }, 0, 1));
		// With only a cloud save, the cloud wins and its exact string replaces the prefs.
		player = new Player(cloud: cloud);
		Assert.Equal(42, CloudVariables.hints);
		Assert.Equal(cloud, UnityEngine.PlayerPrefs.GetString(CloudVariables.SAVE_NAME));

		// On a first start, prefs with fewer solved answers than the cloud (1 against 2) lose to
		// it.
		player = new Player(Player.Save(hints: 3, solved: Player.Solved(new[] { 0 }, 0)), true, cloud);
		Assert.Equal(42, CloudVariables.hints);
		Assert.Equal(cloud, UnityEngine.PlayerPrefs.GetString(CloudVariables.SAVE_NAME));

		// With equal solved counts, the prefs' 3 hints stay.
		player = new Player(Player.Save(hints: 3, solved: Player.Solved(new[] { 0 }, 0, 1)), true, cloud);
		Assert.Equal(3, CloudVariables.hints);

		// A later start with more solved answers keeps the prefs' hints and writes them back to
		// the cloud.
		player = new Player(Player.Save(hints: 3, solved: Player.Solved(new[] { 0, 1 }, 0, 1)), false, cloud);
		Assert.Equal(3, CloudVariables.hints);
		Assert.Equal(3, Boomlagoon.JSON.JSONObject.Parse(Cloud).GetNumber("hints"));
	}

	[Fact]
	public void InterstitialShowsAtMostOnceAMinuteNotWithoutAdsNorOnTheBackKey()
	{
		Player player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0, 1, 2, 3)));
		int shown = Player.AdsShown;
		// Setting lastAds two minutes back clears the one-minute gap; finishing theme 0's last
		// answer then shows one ad, and the back button within the minute shows none.
		SimpleAds.lastAds = DateTime.Now.AddMinutes(-2);
		player.OpenTheme(0, 0);
		player.Solve(0);
		Assert.Equal(shown + 1, Player.AdsShown);
		player.Tap("themeButton", 1);
		player.Tap("backButton");
		Assert.Equal(shown + 1, Player.AdsShown);

		SimpleAds.lastAds = DateTime.Now.AddMinutes(-2);
		// After another reset, the back key shows nothing and the back button shows one; with ads
		// removed none shows.
		player.Tap("themeButton", 1);
		player.Do("back");
		Assert.Equal(shown + 1, Player.AdsShown);
		player.Tap("themeButton", 1);
		player.Tap("backButton");
		Assert.Equal(shown + 2, Player.AdsShown);

		player = new Player(Player.Save(adsRemoved: true, solved: Player.Solved(new[] { 0 }, 0)));
		SimpleAds.lastAds = DateTime.Now.AddMinutes(-2);
		player.OpenTheme(0, 1);
		player.Tap("backButton");
		Assert.Equal(shown + 2, Player.AdsShown);
	}

	[Fact]
	public void PaidPurchasesAddHintsAndRemoveAds()
	{
		Player player = new Player(Player.Save(solved: Player.Solved(new[] { 0 }, 0)));
		// storePays is put back in finally, and 10 hints plus the 30 pack give 40.
		UnityPurchasing.storePays = true;
		try
		{
			player.OpenTheme(0, 1);
			player.Tap("hintsButton");
			player.Tap("buyButton");
			player.Tap("buy30Button");
			Assert.Equal(40, player.Hints);
			Assert.Equal("+30", player.Text("itemsObtainedText"));
			player.Tap("settingsButton");
			player.Tap("removeAdsButton");
			Assert.Equal(0, player.Count("removeAdsButton"));
			Assert.True(Player.SavedGame.GetBoolean("adsRemoved"));
		}
		finally
		{
			UnityPurchasing.storePays = false;
		}
	}
}
