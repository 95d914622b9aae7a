/*
 * Connects the game to Google Play Games through Unity's Social API and turns game events into
 * achievement unlocks and leaderboard scores. Start configures and activates the platform, then
 * signs the player in. On success it requests the player's achievements and subscribes to level,
 * endless-mode and purchase events. Ready becomes true only after both of those steps have called
 * CheckReady; until then the UI calls and every score or achievement report are ignored.
 * ReportAchievement is the single path for unlocks and skips ids already sent.
 */
using UnityEngine;
using System.Collections.Generic;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class CubeOrbitSocial : MonoBehaviour {
	private const string EndlessLeaderBoardId = "de.quadezo.cubeorbit.EndlessHighscoreLeaderboard";
	private const string StarsLeaderBoardId = "de.quadezo.cubeorbit.StarsLeaderboard";

	/// <summary>
	/// The first instance to run Awake stays registered; later ones only log an error.
	/// </summary>
	private static CubeOrbitSocial _instance = null;
	public static CubeOrbitSocial Instance {
		get { return _instance; }
	}

	/// <summary>
	/// The player's achievement states as returned by the server. They are set before the second
	/// readiness step, so they are present whenever Ready is true.
	/// </summary>
	UnityEngine.SocialPlatforms.IAchievement[] achievements;

	private bool _ready = false;
	public bool Ready {
		get { return _ready; }
	}
	/// <summary>
	/// Counts the completed setup steps: authentication and achievement loading. These can finish
	/// in either order.
	/// </summary>
	private int _stepsToReady = 0;

	/// <summary>
	/// Ids sent during this session, so the same unlock is not sent twice before the server data
	/// would reflect it.
	/// </summary>
	private List<string> newAchievements = new List<string> ();

	void Awake() {
		if (_instance == null) {
			_instance = this;
		} else if (_instance != this) {
			Debug.LogError ("Singleton error");
		}
	}

	// Use this for initialization
	void Start () {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;

		PlayGamesPlatform.Activate();

		// authenticate user:
		Social.localUser.Authenticate((bool success) => {
			ProcessAuthentication(success);
		});
	}

	public void ShowAchievements() {
		if (_ready) {
			Debug.Log ("Show achievements.");
			Social.ShowAchievementsUI ();
		}
	}

	public void ShowLeaderboards() {
		if (_ready) {
			Debug.Log ("Show leaderboards.");
			Social.ShowLeaderboardUI ();
		}
	}

	private void OnAuthenticated() {
		GameState.LevelCompletEventHandler += OnLevelComplete;
		GameState.EndlessCompletHandler += OnEndlessComplete;
		PlayerData.Instance.OnSomethingBoughtHandler += OnSomethingBought;

		CheckReady ();
	}

	private void CheckReady() {
		++ _stepsToReady;

		// Two calls are needed, one from OnAuthenticated and one from ProcessLoadedAchievements.
		// If achievement loading never calls back, the social features stay off.
		if (_stepsToReady >= 2) {
			_ready = true;
			
			Debug.Log ("Social Platform (leaderboards and achievements) ready");
			MainMenu.Instance.WithSocial = true;            
		}
	}

	private void OnLevelComplete(GameState.LevelCompletedEvent lce) {
		int levelNumber = lce.Level.Number;

		switch (levelNumber) {
		case 10:
			ReportAchievement ("CgkIxouvlK4eEAIQAA");
			break;

		case 50:
			ReportAchievement ("CgkIxouvlK4eEAIQAQ");
			break;

		case 100:
			ReportAchievement ("CgkIxouvlK4eEAIQAg");
			break;

		case 200:
			ReportAchievement ("CgkIxouvlK4eEAIQAw");
			break;

		case 300:
			ReportAchievement ("CgkIxouvlK4eEAIQBA");
			break;
		}

		// An award happens once the total has reached its threshold; ReportAchievement drops repeats.
		int stars = PlayerData.Instance.AllStars;
		if (stars >= 10) ReportAchievement ("CgkIxouvlK4eEAIQCA");
		if (stars >= 50) ReportAchievement ("CgkIxouvlK4eEAIQCQ");
		if (stars >= 100) ReportAchievement ("CgkIxouvlK4eEAIQCg");
		if (stars >= 300) ReportAchievement ("CgkIxouvlK4eEAIQCw");
		if (stars >= 900) ReportAchievement ("CgkIxouvlK4eEAIQDA");

		ReportScore ("CgkIxouvlK4eEAIQBg", stars);
	}

	private void OnEndlessComplete(int score) {
		// Thresholds are strict: a score of exactly 100 earns nothing, while 101 earns the first
		// award.
		if (score > 100) ReportAchievement ("CgkIxouvlK4eEAIQDQ");
		if (score > 500) ReportAchievement ("CgkIxouvlK4eEAIQDg");
		if (score > 1000) ReportAchievement ("CgkIxouvlK4eEAIQDw");
		if (score > 3000) ReportAchievement ("CgkIxouvlK4eEAIQEA");

		ReportScore ("CgkIxouvlK4eEAIQBQ", score);
	}

	public void OnRateClicked() {
		ReportAchievement ("CgkIxouvlK4eEAIQEQ");
	}

	public void OnShareClicked() {
		// The stored counter rises even when not ready. Awards fire only when the new count equals
		// 1, 5 or 15 exactly, so a count passed while not ready is not awarded later.
		switch (++ PlayerData.Instance.NumberOfShared) {
		case 1:
			ReportAchievement ("CgkIxouvlK4eEAIQEg");
			break;
		case 5:
			ReportAchievement ("CgkIxouvlK4eEAIQEw");
			break;
		case 15:
			ReportAchievement ("CgkIxouvlK4eEAIQFA");
			break;
		}
	}

	public void OnSettleColorsUsed() {
		switch (++ PlayerData.Instance.NumberOfUsedSettleColors) {
		case 5:
			ReportAchievement ("CgkIxouvlK4eEAIQGA");
			break;
		}
	}

	public void OnMoveBackwardsUsed() {
		switch (++ PlayerData.Instance.NUmberOfUsedMoveBackwards) {
		case 10:
			ReportAchievement ("CgkIxouvlK4eEAIQGQ");
			break;
		}
	}

	public void OnSomethingBought(bool isUpgrade) {
		if (isUpgrade) {
			bool hasOne = false;
			bool hasAll = false;
			bool hasNotAll = false;
			foreach (var upgrade in PlayerData.Upgrades) {
				// Each flag is any-of: hasAll is set if at least one upgrade is at the top stage.
				// hasNotAll stays false only if every upgrade is at the top stage, which is also
				// the case when there are no upgrades.
				hasOne |= upgrade.Level > 0;
				hasAll |= upgrade.Level == Config.Instance.UpgradeStages;
				hasNotAll |= upgrade.Level != Config.Instance.UpgradeStages;
			}

			if (hasOne) ReportAchievement ("CgkIxouvlK4eEAIQFQ");
			if (hasAll) ReportAchievement ("CgkIxouvlK4eEAIQFg");
			// Example: levels 0 and max give hasOne, hasAll and hasNotAll all true, so only the
			// first two awards are sent.
			if (!hasNotAll) ReportAchievement ("CgkIxouvlK4eEAIQFw");
		} else {
			ReportAchievement ("CgkIxouvlK4eEAIQGg");
		}
	}
    
	// Handle the authentication result
	private void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");
			// load achievements
			Social.LoadAchievements (ProcessLoadedAchievements);
			// Loading is asynchronous, so event subscription and the first readiness step happen
			// before the achievements arrive.
			OnAuthenticated ();
		} else {
			Debug.Log ("Failed to authenticate");
		}
	}

	// Handle achievements
	void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		Debug.Log ("Retrieved " + achievements.Length + " achievements");
		this.achievements = achievements;
		CheckReady ();
	}

	private void ReportScore(string leaderboardId, int score) {
		if (_ready) {
			Debug.Log("Report score on leaderboard " + leaderboardId);
			Social.ReportScore (score, leaderboardId, ProcessReportScore);
		}
	}

	private bool ReportAchievement(string achievementId) {
		if (_ready) {
			var alreadyReported = false;

			foreach (string id in newAchievements) {
				alreadyReported |= id == achievementId; 
			}

			// An id counts as done only if the server shows it at 100 percent; partial progress
			// still gets reported.
			foreach (var achievement in achievements) {
				alreadyReported |= achievementId == achievement.id && achievement.percentCompleted >= 100.0;
			}

			if (!alreadyReported) {
				// The id is recorded before the result is known, so a failed report is not retried
				// this session.
				newAchievements.Add (achievementId);
				Social.ReportProgress(achievementId, 100.0f, ProcessReportAchievement);

				Debug.Log("Report progress on achievment with id " + achievementId);

				// Takes the text after the last dot. With no dot, LastIndexOf gives -1, so the
				// start is 0 and the whole id is logged.
				string eventType = achievementId.Substring (achievementId.LastIndexOf (".") + 1);
				Analytics.LogEvent ("Achievements", eventType, eventType);
				return true;
			} else {
				Debug.Log ("Already has achievment with id " + achievementId);
				return false;
			}
		}

		return false;
	}

	void ProcessReportAchievement(bool success) {
		if (success) {
			Debug.Log ("Successfully reported achievement progress");
		}
		else {
			Debug.LogError ("Failed to report achievement");
		}
	}

	void ProcessReportScore(bool success) {
		if (success) {
			Debug.Log ("Successfully reported score");
		}
		else {
			Debug.LogError ("Failed to report score");
		}
	}
}
