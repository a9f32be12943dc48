/*
 * Reports player progress to the platform's Social API: two leaderboard scores built from
 * solved-question and solved-theme counts, plus achievements unlocked at fixed thresholds. Each
 * achievement is reported at 100 percent, so a single report fully unlocks it, and once a
 * threshold is passed the report is sent again on every call. The combo counter is the only state
 * kept here; ReportComboAchievement raises it and TopBarController sets it back to 0 when the
 * letters screen is closed by the back action.
 */
using UnityEngine;

public class GameServicesManager : MonoBehaviour
{
	public int combo;

	public void ReportTopWordsLeaderboard()
	{
		int questionsSolvedTotal = CloudVariables.CountSolvedQuestions();
		
		Debug.Log("Report Leaderboard : " + questionsSolvedTotal + " words solved");
		
		Social.ReportScore(questionsSolvedTotal, "LEADERBOARD_TOP_WORDS_ID", (bool success) => {});
	}

	public void ReportTopThemesLeaderboard()
	{
		int themesCompletedTotal = 0;

		// Sums the solved themes of every chapter index from 0 to TOTAL_CHAPTERS - 1;
		// ReportCompletedThemesAchievement repeats the same loop to get its total.
		for (int i = 0; i < XmlController.TOTAL_CHAPTERS; ++i)
		{
			themesCompletedTotal += XmlController.CountSolvedThemes(i);
		}
		
		Debug.Log("Report Leaderboard : " + themesCompletedTotal + " themes completed");

		Social.ReportScore(themesCompletedTotal, "LEADERBOARD_TOP_THEMES_ID", (bool success) => {});
	}

	public void ReportCompletedThemesAchievement()
	{
		int themesCompletedTotal = 0;
		
		for (int i = 0; i < XmlController.TOTAL_CHAPTERS; ++i)
		{
			themesCompletedTotal += XmlController.CountSolvedThemes(i);
		}

		// The checks are separate ifs, not else-if, so a total of 35 themes reports both the 10
		// and the 30 achievement on every call.
		if(themesCompletedTotal >= 10)
		{
			Debug.Log("Report Achievement : Penggemar Teka-Teki");

			Social.ReportProgress("ACHIEVEMENT_THEMES_10_ID", 100.0f, (bool success) => {});
		}

		if(themesCompletedTotal >= 30)
		{
			Debug.Log("Report Achievement : Ahli Teka-Teki");

			Social.ReportProgress("ACHIEVEMENT_THEMES_30_ID", 100.0f, (bool success) => {});
		}

		if(themesCompletedTotal >= 60)
		{
			Debug.Log("Report Achievement : Kamus Berjalan");

			Social.ReportProgress("ACHIEVEMENT_THEMES_60_ID", 100.0f, (bool success) => {});
		}
	}

	public void ReportHintsUsedAchievement()
	{
		int hintsUsedTotal = CloudVariables.GetTotalHintsUsed();

		if(hintsUsedTotal >= 5)
		{
			Debug.Log("Report Achievement : Pengguna Petunjuk");

			Social.ReportProgress("ACHIEVEMENT_HINTS_5_ID", 100.0f, (bool success) => {});
		}

		if(hintsUsedTotal >= 20)
		{
			Debug.Log("Report Achievement : Detektif Kata");

			Social.ReportProgress("ACHIEVEMENT_HINTS_20_ID", 100.0f, (bool success) => {});
		}

		if(hintsUsedTotal >= 50)
		{
			Debug.Log("Report Achievement : Pengungkap Misteri");

			Social.ReportProgress("ACHIEVEMENT_HINTS_50_ID", 100.0f, (bool success) => {});
		}
	}

	public void ReportRewardsClaimedAchievement()
	{
		Debug.Log("Report Achievement : Kolektor Kado");
		
		Social.ReportProgress("ACHIEVEMENT_REWARDS_CLAIMED_ID", 100.0f, (bool success) => {});
	}

	public void ReportLettersShuffleAchievement()
	{
		Debug.Log("Report Achievement : Pengacak Huruf");
		
		Social.ReportProgress("ACHIEVEMENT_LETTERS_SHUFFLE_ID", 100.0f, (bool success) => {});
	}

	public void ReportComboAchievement()
	{
		// The counter is raised before the checks, so the tenth call since the last reset is the
		// first to report the 10 achievement, and at 25 both the 10 and the 20 achievements are
		// reported.
		combo ++;

		if(combo >= 10)
		{
			Debug.Log("Report Achievement : Penebak Jitu");
			
			Social.ReportProgress("ACHIEVEMENT_COMBO_10_ID", 100.0f, (bool success) => {});
		}

		if(combo >= 20)
		{
			Debug.Log("Report Achievement : Gas Terus");
			
			Social.ReportProgress("ACHIEVEMENT_COMBO_20_ID", 100.0f, (bool success) => {});
		}

		if(combo >= 30)
		{
			Debug.Log("Report Achievement : Tak Terbendung");
			
			Social.ReportProgress("ACHIEVEMENT_COMBO_30_ID", 100.0f, (bool success) => {});
		}
	}
}
