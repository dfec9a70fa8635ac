// Stand-in for UnityEngine.SocialPlatforms: the Social facade over the active platform (GameCenter only as a type).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	// The platform in use before a plugin activates its own: no account, so sign-in fails
	internal class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public string userName => "";
		public Texture2D image => null;
		/// <summary>
		/// Sign-in always fails in this stub, unlike Unity's default local platform, which signs in
		/// a local test user and reports success.
		/// </summary>
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
		public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public void ShowAchievementsUI() => Debug.Log("Social: achievements UI (not signed in)");
		public void ShowLeaderboardUI() => Debug.Log("Social: leaderboard UI (not signed in)");
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// iOS only; never the active platform here
	public class GameCenterPlatform { }
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		private static ISocialPlatform _active;

		public static ISocialPlatform Active
		{
			get => _active ?? (_active = new LocalPlatform());
			set => _active = value;
		}

		public static ILocalUser localUser => Active.localUser;
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
