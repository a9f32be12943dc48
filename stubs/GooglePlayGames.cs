// Stand-in for the Google Play Games plugin (GooglePlayGames and its BasicApi namespaces):
// sign-in, scores, achievements and saved games, kept in memory; the saved games also in a file when
// the host names one. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled { get; set; }

		// Test hook: when set, Authenticate leaves the player signed out and answers false.
		public static bool refuseSignIn;

		// The service's saved games by name; they outlive an instance, and a test can fill them first.
		public static Dictionary<string, byte[]> cloudSaves = new Dictionary<string, byte[]>();
		private static string savesFile;

		private static PlayGamesPlatform instance;

		// The best score per leaderboard id, and the ids of unlocked achievements.
		public Dictionary<string, long> scores = new Dictionary<string, long>();
		public List<string> achievements = new List<string>();

		private readonly LocalUser user = new LocalUser();
		private readonly SavedGameClient savedGame;

		private PlayGamesPlatform()
		{
			savedGame = new SavedGameClient(user);
		}

		/// <summary>
		/// Reads the saved games from the file, and writes them to it on each commit, as
		/// PlayerPrefs.UseFile does; each save is kept as text, byte for byte.
		/// </summary>
		public static void UseFile(string file)
		{
			savesFile = file;
			cloudSaves = new Dictionary<string, byte[]>();
			if (File.Exists(file))
			{
				foreach (KeyValuePair<string, string> save in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
				{
					cloudSaves[save.Key] = Encoding.Latin1.GetBytes(save.Value);
				}
			}
		}

		internal static void Commit(string name, byte[] data)
		{
			cloudSaves[name] = (byte[])data.Clone();
			if (savesFile != null)
			{
				Dictionary<string, string> saves = new Dictionary<string, string>();
				foreach (KeyValuePair<string, byte[]> save in cloudSaves)
				{
					saves[save.Key] = Encoding.Latin1.GetString(save.Value);
				}
				File.WriteAllText(savesFile, JsonSerializer.Serialize(saves));
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		public static void Activate()
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public SavedGameClient SavedGame
		{
			get { return savedGame; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!scores.TryGetValue(board, out best) || score > best)
			{
				scores[board] = score;
			}
			if (callback != null)
			{
				callback(true);
			}
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100 && !achievements.Contains(achievementID))
			{
				achievements.Add(achievementID);
			}
			if (callback != null)
			{
				callback(true);
			}
		}

		public void ShowLeaderboardUI()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> entry in scores)
			{
				lines.Add(entry.Key + " = " + entry.Value);
			}
			Debug.Log("Leaderboards: " + string.Join(", ", lines));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements unlocked: " + string.Join(", ", achievements));
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				if (!refuseSignIn)
				{
					authenticated = true;
				}
				if (callback != null)
				{
					callback(!refuseSignIn);
				}
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork
	}

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	// Empty: this namespace exists only because CloudSaveScript has
	// `using GooglePlayGames.BasicApi.Multiplayer;` and uses nothing from it.
	internal class MultiplayerPlaceholder
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public enum SavedGameRequestStatus
	{
		Success,
		AuthenticationError
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	// Reads and writes PlayGamesPlatform's saved games for a signed-in player.
	public class SavedGameClient
	{
		private readonly ILocalUser user;

		internal SavedGameClient(ILocalUser user)
		{
			this.user = user;
		}

		public void OpenWithAutomaticConflictResolution(string name, DataSource source, ConflictResolutionStrategy strategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			callback(SavedGameRequestStatus.Success, new Metadata(name));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
		{
			if (!user.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			byte[] data;
			if (!PlayGamesPlatform.cloudSaves.TryGetValue(metadata.Filename, out data))
			{
				data = new byte[0];
			}
			callback(SavedGameRequestStatus.Success, (byte[])data.Clone());
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			PlayGamesPlatform.Commit(metadata.Filename, data);
			callback(SavedGameRequestStatus.Success, metadata);
		}

		private class Metadata : ISavedGameMetadata
		{
			public Metadata(string filename)
			{
				Filename = filename;
			}

			public string Filename { get; private set; }
		}
	}
}
