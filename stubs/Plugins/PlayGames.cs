// Stands in for Google Play Games (GooglePlayGames): a local player signs in at once; saved games and achievement progress live in a file under persistentDataPath; the UIs are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private static PlayGamesPlatform _instance;

		/// <summary>Tests set this to make the next sign-ins fail.</summary>
		public static bool SignInFails;

		/// <summary>
		/// Nothing in this stub reads this flag, so its log lines are printed whatever it is set
		/// to.
		/// </summary>
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance => _instance ?? (_instance = new PlayGamesPlatform());

		private readonly ISavedGameClient _savedGame = new LocalSavedGameClient();
		private bool _authenticated;

		/// <summary>
		/// The configuration is ignored, so saved games work whether or not EnableSavedGames was
		/// called; the plugin builds its client from it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		/// <summary>Makes this platform the one Social talks to.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ISavedGameClient SavedGame => _savedGame;

		public ILocalUser localUser => this;
		public bool authenticated => _authenticated;
		/// <summary>
		/// A fixed name stands for the signed-in player, where the plugin gives the player's own
		/// display name.
		/// </summary>
		public string userName => _authenticated ? "LocalPlayer" : "";
		public Texture2D image => null;

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = !SignInFails;
			Debug.Log(_authenticated ? "[PlayGames] signed in as LocalPlayer" : "[PlayGames] sign-in failed");
			callback?.Invoke(_authenticated);
		}

		public void SignOut()
		{
			_authenticated = false;
			Debug.Log("[PlayGames] signed out");
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			// Only achievements that already have stored progress are listed; the plugin lists
			// every achievement the game defines, unlocked or not.
			var achievements = PlayGamesStore.Load().Achievements
				.Select(pair => (IAchievement)new LocalAchievement(pair.Key, pair.Value)).ToArray();
			callback?.Invoke(achievements);
		}

		/// <summary>Sets the percentage (kept if higher); 100 completes the achievement.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!_authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			var store = PlayGamesStore.Load();
			store.Achievements.TryGetValue(achievementID, out double percent);
			store.Achievements[achievementID] = Math.Min(100.0, Math.Max(percent, progress));
			PlayGamesStore.Save(store);
			Debug.Log($"[PlayGames] achievement {achievementID}: {store.Achievements[achievementID]}%");
			callback?.Invoke(true);
		}

		/// <summary>
		/// Adds steps. The total of steps is not known here: every incremental achievement counts 10000 steps,
		/// so percentCompleted = steps / 100, which is how AccountMgr reads it back.
		/// </summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (!_authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			var store = PlayGamesStore.Load();
			store.Achievements.TryGetValue(achievementID, out double percent);
			store.Achievements[achievementID] = Math.Min(100.0, percent + steps / 100.0);
			PlayGamesStore.Save(store);
			Debug.Log($"[PlayGames] achievement {achievementID} +{steps} steps: {store.Achievements[achievementID]}%");
			callback?.Invoke(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			// The score is only printed and kept nowhere, so no leaderboard ever holds it; the
			// callback just reports whether the player is signed in.
			Debug.Log($"[PlayGames] score {score} to leaderboard {board}");
			callback?.Invoke(_authenticated);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[PlayGames] achievements UI:");
			foreach (var pair in PlayGamesStore.Load().Achievements)
				Debug.Log($"[PlayGames]   {pair.Key} {pair.Value}%");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("[PlayGames] leaderboard UI");
		}
	}

	internal class LocalAchievement : IAchievement
	{
		public LocalAchievement(string id, double percentCompleted)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
		}

		public string id { get; }
		public double percentCompleted { get; }
		public bool completed => percentCompleted >= 100.0;
	}

	// The file persistentDataPath/PlayGames.json
	internal class PlayGamesStore
	{
		public Dictionary<string, double> Achievements { get; set; } = new Dictionary<string, double>();
		public Dictionary<string, SavedGameRecord> Games { get; set; } = new Dictionary<string, SavedGameRecord>();

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayGames.json");

		public static PlayGamesStore Load()
		{
			if (!File.Exists(FilePath))
				return new PlayGamesStore();
			return JsonSerializer.Deserialize<PlayGamesStore>(File.ReadAllText(FilePath));
		}

		public static void Save(PlayGamesStore store)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}
	}

	internal class SavedGameRecord
	{
		public byte[] Data { get; set; } = new byte[0];
		public string Description { get; set; } = "";
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames() => this;
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success, TimeoutError, InternalError }

	public enum DataSource { ReadCacheOrNetwork }

	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public enum SelectUIStatus { SavedGameSelected }

	public interface ISavedGameMetadata { }

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	public struct SavedGameMetadataUpdate
	{
		internal string Description;

		public class Builder
		{
			private SavedGameMetadataUpdate _update;

			/// <summary>
			/// The played time is dropped, unlike the plugin, which stores it with the saved game.
			/// </summary>
			public Builder WithUpdatedPlayedTime(TimeSpan playedTime) => this;

			public Builder WithUpdatedDescription(string description)
			{
				_update.Description = description;
				return this;
			}

			public SavedGameMetadataUpdate Build() => _update;
		}
	}

	internal class LocalSavedGameMetadata : ISavedGameMetadata
	{
		public string Filename;
	}

	// One local copy, so there is never a conflict to resolve; answers come at once
	internal class LocalSavedGameClient : ISavedGameClient
	{
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			callback(SavedGameRequestStatus.Success, new LocalSavedGameMetadata { Filename = filename });
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			var filename = ((LocalSavedGameMetadata)metadata).Filename;
			var store = PlayGamesStore.Load();
			if (!store.Games.TryGetValue(filename, out var record))
				store.Games[filename] = record = new SavedGameRecord();
			record.Data = updatedBinaryData;
			if (updateForMetadata.Description != null)
				record.Description = updateForMetadata.Description;
			PlayGamesStore.Save(store);
			Debug.Log($"[PlayGames] saved game {filename} committed ({updatedBinaryData.Length} bytes)");
			callback(SavedGameRequestStatus.Success, metadata);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			var filename = ((LocalSavedGameMetadata)metadata).Filename;
			var store = PlayGamesStore.Load();
			completedCallback(SavedGameRequestStatus.Success, store.Games.TryGetValue(filename, out var record) ? record.Data : new byte[0]);
		}

		// Nobody picks from a printed list, so no choice is reported
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			Debug.Log("[PlayGames] " + uiTitle + ":");
			foreach (var pair in PlayGamesStore.Load().Games.Take((int)maxDisplayedSavedGames))
				Debug.Log($"[PlayGames]   {pair.Key}: {pair.Value.Description}");
		}
	}
}
