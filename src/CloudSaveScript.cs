/*
 * Keeps the game's progress as one JSON string, stored both in PlayerPrefs and in a Google Play
 * Games saved game, and reconciles the two copies. Start initializes CloudVariables and the
 * platform once per run, loads the local copy, then signs in. A successful sign-in triggers
 * LoadData, which opens the saved game and reads it; the read callback then merges the cloud and
 * local strings by their solved-question counts. SaveData and LoadData share one open callback,
 * and the isSaving flag set just before each open decides whether that callback reads or writes.
 * Until the first merge finishes, saves go only to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CloudSaveScript : MonoBehaviour {
	
	/// <summary>
	/// Set in Start. CloudVariables mutators call SaveData through it, so a CloudSaveScript must
	/// have started before they run.
	/// </summary>
	public static CloudSaveScript instance { get; private set; }	
	/// <summary>
	/// Static, so the one-time setup in Start is skipped when another instance starts later in the
	/// same run.
	/// </summary>
	public static bool isSetup = false;
	/// <summary>
	/// Static guard that makes sign-in load cloud data at most once per run, even though SignIn
	/// runs from every Start.
	/// </summary>
	public static bool isSignedIn = false;
	/// <summary>
	/// LoadData sets this to false and SaveData sets it to true, each right before opening the
	/// saved game; OnSavedGameOpened reads it to choose between reading and writing.
	/// </summary>
	private bool isSaving = false;

	/// <summary>
	/// Becomes true once StringToGameData has merged the copies or fallen back to local. Before
	/// that, SaveData writes only to PlayerPrefs, so the cloud copy is not replaced by data that
	/// has not been compared with it.
	/// </summary>
	private bool isCloudDataLoaded = false;
	
	void Start () {
		Debug.Log("CloudSaveScript Start");

		instance = this;

		// Defaulting the key to an empty string makes GetString return empty, which the load
		// methods treat as no saved data.
		if (!PlayerPrefs.HasKey(CloudVariables.SAVE_NAME)) {
			PlayerPrefs.SetString(CloudVariables.SAVE_NAME, string.Empty);
		}
		// Stays 1 until the first merge in which both copies are present, where it selects the
		// first-run rule in StringToGameData.
		if (!PlayerPrefs.HasKey("IsFirstTime")) {
			PlayerPrefs.SetInt("IsFirstTime", 1);
		}

		if (!isSetup) {
			
			// Init must run before LoadLocal, because UpdateCloudVariables clears and refills the
			// dictionaries that Init creates.
			CloudVariables.Init();
			LoadLocal();

			// Saved games have to be enabled here for the SavedGame calls in LoadData and SaveData
			// to work.
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
				.Build();

			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
			PlayGamesPlatform.DebugLogEnabled = true;

			isSetup = true;
		}

		SignIn();
	}

	private void SignIn()
	{
		// The callback ignores success; LoadData checks authentication itself and falls back to
		// the local copy when the user is not signed in.
		Social.localUser.Authenticate((bool success) =>
		{
			if (!isSignedIn)
			{
				LoadData();
				isSignedIn = true;
			}
		});
	}
	
	/// <summary>
	/// The keys come from CloudVariables. Solved questions become theme → array of question
	/// strings, and hints used become theme → question → array of strings, which is the shape
	/// UpdateCloudVariables parses back.
	/// </summary>
	private string GameDataToString()
	{

		// Data to save:
		// - ads removed
		// - solved questions
		// - hints used
		// - hints
		// - last reward
		// - reward count
		// - sound on
		// - music on

		JSONObject jObject = new JSONObject();

		jObject.Add(CloudVariables.DATA_ADS_REMOVED, CloudVariables.adsRemoved);

		JSONObject jSolvedQuestions = new JSONObject();
		foreach (int theme in CloudVariables.solvedQuestions.Keys)
		{
			JSONUtils.AddCollectionToJSONString(CloudVariables.solvedQuestions[theme], theme.ToString(), jSolvedQuestions);
		}
		jObject.Add(CloudVariables.DATA_SOLVED_QUESTIONS, jSolvedQuestions);

		JSONObject jHintsUsed = new JSONObject();
		foreach (int theme in CloudVariables.hintsUsed.Keys)
		{
			JSONObject jQuestions = new JSONObject();
			foreach (int question in CloudVariables.hintsUsed[theme].Keys)
			{
				JSONUtils.AddCollectionToJSONString(CloudVariables.hintsUsed[theme][question], question.ToString(), jQuestions);
			}
			jHintsUsed.Add(theme.ToString(), jQuestions);
		}
		jObject.Add(CloudVariables.DATA_HINTS_USED, jHintsUsed);

		jObject.Add(CloudVariables.DATA_HINTS, CloudVariables.hints);

		// The "o" round-trip format is what Convert.ToDateTime reads back in UpdateCloudVariables.
		jObject.Add(CloudVariables.DATA_LAST_REWARD, CloudVariables.lastReward.ToString("o"));
		jObject.Add(CloudVariables.DATA_REWARD_COUNT, CloudVariables.rewardCount);

		jObject.Add(CloudVariables.DATA_SOUND_ON, CloudVariables.soundOn);
		jObject.Add(CloudVariables.DATA_MUSIC_ON, CloudVariables.musicOn);

		return jObject.ToString();
	}

	/// <summary>
	/// Chooses which copy wins. If cloud is empty, local is applied. If local is empty, cloud is
	/// applied and copied into PlayerPrefs. If both are present on the first run, the larger solved
	/// count wins and ties go to local. On later runs local wins only when its count is strictly
	/// larger, and it is then pushed to the cloud; otherwise cloud is applied. Example: not the
	/// first run, local has 12 solved and cloud has 8, so local is applied and SaveData uploads it.
	/// </summary>
	private void StringToGameData(string cloudData, string localData)
	{
		if (cloudData == string.Empty) {
			Debug.Log("Cloud Data empty");

			StringToGameData(localData);

			isCloudDataLoaded = true;
			return;
		}

		JSONObject jCloud = JSONObject.Parse(cloudData);
		int cloudCount = CloudVariables.CountSolvedQuestions(cloudData);

		if (localData == string.Empty) {
			
			UpdateCloudVariables(jCloud);

			PlayerPrefs.SetString(CloudVariables.SAVE_NAME, cloudData);

			isCloudDataLoaded = true;
			return;
		}

		JSONObject jLocal = JSONObject.Parse(localData);
		int localCount = CloudVariables.CountSolvedQuestions(localData);

		if (PlayerPrefs.GetInt("IsFirstTime") == 1) {
			PlayerPrefs.SetInt("IsFirstTime", 0);

			// When cloud has more, it is written to PlayerPrefs and control falls through to the
			// cloud apply at the end.
			if (cloudCount > localCount) {
				PlayerPrefs.SetString(CloudVariables.SAVE_NAME, cloudData);
			}
			else {
				UpdateCloudVariables (jLocal);
				isCloudDataLoaded = true;
				return;
			}
		}
		else {
			if (localCount > cloudCount) {
				UpdateCloudVariables (jLocal);
				// Set before SaveData, so that call goes to the cloud instead of stopping in its
				// local-only branch.
				isCloudDataLoaded = true;
				SaveData();
				return;
			}
		}

		// Reached on later runs when the cloud count is at least the local count, or after the
		// first-run branch chose cloud.
		UpdateCloudVariables (jCloud);
		isCloudDataLoaded = true;
	}

	/// <summary>
	/// Applies local data only. An empty string leaves the defaults from CloudVariables.Init in
	/// place.
	/// </summary>
	private void StringToGameData(string localData)
	{
		if (localData != string.Empty) {

			JSONObject jLocal = JSONObject.Parse(localData);
			UpdateCloudVariables (jLocal);
		}
	}

	public void SyncData ()
	{
	}

	/// <summary>
	/// Merges a cloud string passed in from outside with the local copy, the same way a completed
	/// cloud read does.
	/// </summary>
	public void SyncDataFinished(string cloudData)
	{
		string localData = PlayerPrefs.GetString (CloudVariables.SAVE_NAME);

		StringToGameData (cloudData, localData);
	}

	public void LoadData()
	{
		if (Social.localUser.authenticated) {
			
			Debug.Log("Load Cloud");
			
			isSaving = false;

			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(CloudVariables.SAVE_NAME, DataSource.ReadCacheOrNetwork, 
				ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
		}
		else
		{
			Debug.Log("Load Local");
			LoadLocal();
		}
	}

	private void LoadLocal()
	{
		StringToGameData(PlayerPrefs.GetString(CloudVariables.SAVE_NAME));
	}

	public void SaveData()
	{
		// Before the first merge, saving stays local.
		if (!isCloudDataLoaded) {
			Debug.Log("Save Local");
			SaveLocal();
			return;
		}

		if (Social.localUser.authenticated)
		{
			Debug.Log("Save Cloud");
			
			isSaving = true;

			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(CloudVariables.SAVE_NAME, DataSource.ReadCacheOrNetwork,
			                                                                                 ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
		}
		else
		{
			SaveLocal();
		}
	}

	private void SaveLocal()
	{
		PlayerPrefs.SetString(CloudVariables.SAVE_NAME, GameDataToString());
	}

	/// <summary>
	/// On a failed open, whichever operation requested it falls back to PlayerPrefs.
	/// </summary>
	private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) 
	{
		if (status == SavedGameRequestStatus.Success) {

			if (!isSaving) {
				Debug.Log("On Load Cloud");
				LoadGame (game);
			}
			else {
				Debug.Log("On Save Cloud");
				SaveGame (game);
			}
		} 
		else {

			if (!isSaving) {
				Debug.Log("On Load Local");
				LoadLocal();
			}
			else {
				Debug.Log("On Save Local");
				SaveLocal();
			}
		}
	}

	private void LoadGame(ISavedGameMetadata game)
	{
		((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
	}

/// <summary>
/// Stores the string in PlayerPrefs first, so the local and cloud copies match, then commits it as
/// ASCII bytes with an empty metadata update.
/// </summary>
private void SaveGame(ISavedGameMetadata game)
{
	string stringToSave = GameDataToString ();

	PlayerPrefs.SetString(CloudVariables.SAVE_NAME, stringToSave);
	
	byte[] data = Encoding.ASCII.GetBytes(stringToSave);
	
	SavedGameMetadataUpdate updatedMetadata;
	var metadataUpdateBuilder = new SavedGameMetadataUpdate.Builder();
	updatedMetadata = metadataUpdateBuilder.Build();
	((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, OnSavedGameDataWritten);
}
	
	private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] savedData)
	{
		if (status == SavedGameRequestStatus.Success)
		{

			string cloudData;
			// A saved game with no bytes counts as empty cloud data, so StringToGameData keeps the
			// local copy.
			if (savedData.Length == 0) {
				cloudData = string.Empty;
			}
			else {
				cloudData = System.Text.Encoding.ASCII.GetString(savedData);
			}

			string localData = PlayerPrefs.GetString (CloudVariables.SAVE_NAME);

			StringToGameData (cloudData, localData);

		}
	}

	private void OnSavedGameDataWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {

	}

	/// <summary>
	/// Replaces all CloudVariables values from a parsed save. Theme and question keys must be
	/// numeric strings, since Int32.Parse throws on anything else.
	/// </summary>
	private void UpdateCloudVariables (JSONObject jObject)
	{
		// only update value if not already ads removed
		if (!CloudVariables.adsRemoved) {
			// A true value is never replaced by false from a save, so an ads removal already in
			// memory survives loading an older copy.
			CloudVariables.adsRemoved = jObject.GetBoolean (CloudVariables.DATA_ADS_REMOVED);
		}

		// Cleared before refilling, so themes that are absent from the save do not linger from
		// earlier state.
		CloudVariables.solvedQuestions.Clear ();
		foreach(KeyValuePair<string, JSONValue> entry in jObject.GetObject(CloudVariables.DATA_SOLVED_QUESTIONS)) {
			
			List<int> tempList = new List<int> ();
			JSONArray tempArray = jObject.GetObject (CloudVariables.DATA_SOLVED_QUESTIONS).GetArray(entry.Key);
			
			for (int i = 0; i < tempArray.Length; i++)
			{
				tempList.Add(Int32.Parse(tempArray[i].Str));
			}
			
			CloudVariables.solvedQuestions.Add(Int32.Parse(entry.Key), tempList);
		}

		CloudVariables.hintsUsed.Clear();
		foreach (KeyValuePair<string, JSONValue> themeEntry in jObject.GetObject (CloudVariables.DATA_HINTS_USED)) {
			Dictionary<int, List<int>> hints = new Dictionary<int, List<int>>();
			foreach (KeyValuePair<string, JSONValue> entry in jObject.GetObject(CloudVariables.DATA_HINTS_USED).GetObject(themeEntry.Key)) {
				
				List<int> tempList = new List<int> ();
				JSONArray tempArray = jObject.GetObject (CloudVariables.DATA_HINTS_USED).GetObject(themeEntry.Key).GetArray(entry.Key);
				
				for (int i = 0; i < tempArray.Length; i++)
				{
					tempList.Add(Int32.Parse(tempArray[i].Str));
				}
				
				hints.Add(Int32.Parse(entry.Key), tempList);
			}
			CloudVariables.hintsUsed.Add(Int32.Parse(themeEntry.Key), hints);
		}

		// JSON numbers come back as double; the cast truncates.
		CloudVariables.hints = (int)jObject.GetNumber(CloudVariables.DATA_HINTS);

		CloudVariables.lastReward = Convert.ToDateTime(jObject.GetString(CloudVariables.DATA_LAST_REWARD));
		CloudVariables.rewardCount = (int) jObject.GetNumber(CloudVariables.DATA_REWARD_COUNT);

		CloudVariables.soundOn = jObject.GetBoolean (CloudVariables.DATA_SOUND_ON);
		CloudVariables.musicOn = jObject.GetBoolean (CloudVariables.DATA_MUSIC_ON);
	}
}
