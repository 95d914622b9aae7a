// Stand-in for the Google Play Games plug-in and its game service: sign-in, and each achievement's
// progress and each leaderboard's best score held in memory for the process; the screens log them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool DebugLogEnabled;
		public static bool SignInFails;
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		private static PlayGamesPlatform _instance;

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { _instance = new PlayGamesPlatform(); }
		public static void Activate() { Social.Active = _instance; }

		public ILocalUser localUser { get { return this; } }
		/// <summary>
		/// Calls back at once and fails only when SignInFails is set; the real plug-in signs the
		/// player in with the game service.
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback(!SignInFails); }

		public void LoadAchievements(Action<IAchievement[]> callback) {
			callback(Achievements.Select(a => (IAchievement)new Achievement(a.Key, a.Value)).ToArray());
		}

		public void ReportProgress(string id, double progress, Action<bool> callback) {
			Achievements[id] = Math.Max(progress, Achievements.GetValueOrDefault(id));
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board));
			callback(true);
		}

		/// <summary>
		/// Only logs the stored progress; the real call opens the achievements screen.
		/// </summary>
		public void ShowAchievementsUI() { Debug.Log("Achievements screen: " + string.Join(", ", Achievements.Select(a => a.Key + " " + a.Value + "%"))); }
		public void ShowLeaderboardUI() { Debug.Log("Leaderboards screen: " + string.Join(", ", Scores.Select(s => s.Key + " " + s.Value))); }
	}

	record Achievement(string id, double percentCompleted) : IAchievement;
}
