/*
 * xUnit tests that drive the shared scene and singletons the way the game does and check what was
 * logged to the console. The static constructor seeds the in-memory service with one finished
 * achievement and builds the scene once, so every test sees the same CubeOrbitSocial and
 * PlayerData. Play sends Console to a fresh writer and returns what the given action logged. Given
 * counts the analytics lines for each achievement id in that text. Because state carries over, the
 * asserts depend on counters and totals built up across calls.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the one scene; each uses inputs of its own.
public class JobTests {
	private static CubeOrbitSocial Orbit => CubeOrbitSocial.Instance;
	private static PlayerData Player => PlayerData.Instance;

	static JobTests() {
		// Seeded before Build, so the service holds this achievement as complete from the start;
		// the rate test expects no analytics event for it.
		PlayGamesPlatform.Achievements["CgkIxouvlK4eEAIQBA"] = 100;
		Scene.Build ();
	}

	private static string Play(Action play, int times = 1) {
		var log = new StringWriter ();
		// The stub's Debug.Log writes to Console, so the returned text holds every line logged
		// while play runs.
		Console.SetOut (log);
		for (int i = 0; i < times; ++ i) play ();
		return log.ToString ();
	}

	// How often each achievement was given, by its analytics events.
	private static int[] Given(string log, params string[] ids) {
		// Splitting on the exact event text gives one piece more than the number of matches: two
		// matches give three pieces, so the count is 2.
		return ids.Select (id => log.Split ("Analytics: Achievements, " + id + ", " + id).Length - 1).ToArray ();
	}

	[Fact]
	public void SignInMakesReadyAndShowsSocialButtons() {
		// Expects the shared instance, built in the static constructor with SignInFails unset, to
		// be ready and its social buttons shown.
		Assert.True (Orbit.Ready);
		Assert.True (Scene.SocialButtons.activeSelf);
	}

	[Fact]
	public void FailedSignInIsNeverReadyAndReportsNothing() {
		// Set before the component is added and cleared only after the Frame that runs its Start,
		// so both its Awake and its Start see sign-in fail.
		PlayGamesPlatform.SignInFails = true;
		var failed = new GameObject ("Failed").AddComponent<CubeOrbitSocial> ();
		var log = Play (() => {
			Engine.Frame (0);
			failed.OnRateClicked ();
			failed.ShowAchievements ();
			failed.ShowLeaderboards ();
		});
		PlayGamesPlatform.SignInFails = false;
		Assert.False (failed.Ready);
		Assert.Contains ("Failed to authenticate", log);
		Assert.DoesNotContain ("Report", log);
		Assert.DoesNotContain ("screen", log);
	}

	[Fact]
	public void ShowAchievementsOpensItsScreen() {
		Assert.Contains ("Achievements screen: ", Play (Orbit.ShowAchievements));
	}

	[Fact]
	public void ShowLeaderboardsOpensItsScreen() {
		Assert.Contains ("Leaderboards screen: ", Play (Orbit.ShowLeaderboards));
	}

	[Fact]
	public void LevelCompletedGivesLevelAndReachedStarAchievementsOnce() {
		var log = Play (() => {
			// Five levels at three stars give 15 stars. Level 300 in the rate test adds 0, so the
			// expected 15 holds in any test order.
			for (int level = 1; level <= 3; ++ level) GameState.CompleteLevel (level, 3);
			GameState.CompleteLevel (10, 3);
			GameState.CompleteLevel (11, 3);
		});
		Assert.Equal (new[] { 1, 1 }, Given (log, "CgkIxouvlK4eEAIQAA", "CgkIxouvlK4eEAIQCA"));
		Assert.Equal (15, PlayGamesPlatform.Scores["CgkIxouvlK4eEAIQBg"]);
	}

	[Fact]
	public void EndlessRunGivesAchievementsStrictlyAboveThresholds() {
		// A score of 100 is expected to give no analytics event at all, and 1200 the first three
		// of these four.
		Assert.DoesNotContain ("Analytics", Play (() => GameState.CompleteEndless (100)));
		var log = Play (() => GameState.CompleteEndless (1200));
		Assert.Equal (new[] { 1, 1, 1, 0 }, Given (log, "CgkIxouvlK4eEAIQDQ", "CgkIxouvlK4eEAIQDg", "CgkIxouvlK4eEAIQDw", "CgkIxouvlK4eEAIQEA"));
		Assert.Equal (1200, PlayGamesPlatform.Scores["CgkIxouvlK4eEAIQBQ"]);
	}

	[Fact]
	public void RateGivesItsAchievementOnceAndNoneTheServiceHasComplete() {
		var log = Play (() => {
			Orbit.OnRateClicked ();
			// The second click is expected to give nothing more.
			Orbit.OnRateClicked ();
			// Zero stars on level 300 leave AllStars unchanged, and the seeded, already complete
			// achievement must get no event.
			GameState.CompleteLevel (300, 0);
		});
		Assert.Equal (new[] { 1, 0 }, Given (log, "CgkIxouvlK4eEAIQEQ", "CgkIxouvlK4eEAIQBA"));
		Assert.Equal (100, PlayGamesPlatform.Achievements["CgkIxouvlK4eEAIQEQ"]);
	}

	[Fact]
	public void SharesGiveAchievementsAtOneFiveAndFifteen() {
		string[] ids = { "CgkIxouvlK4eEAIQEg", "CgkIxouvlK4eEAIQEw", "CgkIxouvlK4eEAIQFA" };
		// Counts add up across calls: four shares give the first, the fifth share the second, and
		// ten more reach fifteen for the third.
		Assert.Equal (new[] { 1, 0, 0 }, Given (Play (Orbit.OnShareClicked, 4), ids));
		Assert.Equal (new[] { 0, 1, 0 }, Given (Play (Orbit.OnShareClicked), ids));
		Assert.Equal (new[] { 0, 0, 1 }, Given (Play (Orbit.OnShareClicked, 10), ids));
	}

	[Fact]
	public void SettleColorsGivesItsAchievementAtFive() {
		// The fifth use gives it and the first four give nothing; move-backwards below works the
		// same way at ten.
		Assert.Equal (new[] { 0 }, Given (Play (Orbit.OnSettleColorsUsed, 4), "CgkIxouvlK4eEAIQGA"));
		Assert.Equal (new[] { 1 }, Given (Play (Orbit.OnSettleColorsUsed), "CgkIxouvlK4eEAIQGA"));
	}

	[Fact]
	public void MoveBackwardsGivesItsAchievementAtTen() {
		Assert.Equal (new[] { 0 }, Given (Play (Orbit.OnMoveBackwardsUsed, 9), "CgkIxouvlK4eEAIQGQ"));
		Assert.Equal (new[] { 1 }, Given (Play (Orbit.OnMoveBackwardsUsed), "CgkIxouvlK4eEAIQGQ"));
	}

	[Fact]
	public void PurchasesGiveUpgradeTiersAndItemAchievementAndRefuseShortMoneyOrTopStage() {
		var upgrades = PlayerData.Upgrades;
		// Adds enough that all ten 1-coin purchases below can succeed.
		Player.Balance += 100;
		string[] ids = { "CgkIxouvlK4eEAIQFQ", "CgkIxouvlK4eEAIQFg", "CgkIxouvlK4eEAIQFw", "CgkIxouvlK4eEAIQGg" };
		Assert.Equal (new[] { 1, 0, 0, 0 }, Given (Play (() => Player.Buy (1, upgrades[0])), ids));
		// Two more buys take upgrades[0] to level 3, the stage cap, and are expected to give the
		// second id.
		Assert.Equal (new[] { 0, 1, 0, 0 }, Given (Play (() => Player.Buy (1, upgrades[0]), 2), ids));
		// Three rounds take upgrades[1] and upgrades[2] to level 3 as well, giving the third id
		// once.
		Assert.Equal (new[] { 0, 0, 1, 0 }, Given (Play (() => { Player.Buy (1, upgrades[1]); Player.Buy (1, upgrades[2]); }, 3), ids));
		// A null upgrade buys a plain item.
		Assert.Equal (new[] { 0, 0, 0, 1 }, Given (Play (() => Player.Buy (1, null)), ids));
		int balance = Player.Balance;
		var refused = Play (() => {
			// Short by one coin, then upgrades[0] already at the cap: both are refused, with
			// balance and level unchanged and no achievement logged.
			Assert.False (Player.Buy (balance + 1, null));
			Assert.False (Player.Buy (1, upgrades[0]));
		});
		Assert.DoesNotContain ("chievment", refused);
		Assert.Equal (3, upgrades[0].Level);
		Assert.Equal (balance, Player.Balance);
	}

	[Fact]
	public void EndlessPanelShowsScoresAndMarker() {
		var panel = Scene.Endless;
		// Scores are expected as plain digits, unlike the money label with its separators.
		panel.Score = 1234567;
		panel.Highscore = 7654321;
		panel.NewHighscore = true;
		Assert.True (panel.NewHighscoreObject.activeSelf);
		panel.NewHighscore = false;
		Assert.False (panel.NewHighscoreObject.activeSelf);
		Assert.Equal ("1234567 7654321", panel.ScoreText.text + " " + panel.HighscoreText.text);
	}

	[Fact]
	public void MoneyLabelShowsBalanceAfterItsDelay() {
		Player.Balance = 0;
		// Setting 0 and then running a one-second Frame lets earlier label work finish before the
		// timed check.
		Engine.Frame (1);
		Player.Balance = 1234;
		// After 0.6 s the label still shows Ah0 and after 0.2 s more it shows Ah1,234, so the
		// update is expected between those two times.
		Engine.Frame (0.6f);
		Assert.Equal ("Ah0", Scene.MoneyLabel.text);
		Assert.Contains ("MoneyLabel plays Increase", Play (() => Engine.Frame (0.2f)));
		Assert.Equal ("Ah1,234", Scene.MoneyLabel.text);
	}

	[Fact]
	public void MoneyLabelShowsFirstBalanceAsRiseAndTracksWhileHidden() {
		Player.Balance = 0;
		var label = Scene.AddLabel ("Wallet");
		label.gameObject.AddComponent<Animator> ();
		label.gameObject.AddComponent<Money> ();
		// A new label's first balance, 0, is expected to play Increase.
		Assert.Contains ("Wallet plays Increase", Play (() => Engine.Frame (1)));
		Assert.Equal ("Ah0", label.text);
		// While the label is hidden, a change to 7 leaves the text at Ah0.
		label.gameObject.SetActive (false);
		Player.Balance = 7;
		Engine.Frame (1);
		label.gameObject.SetActive (true);
		Assert.Equal ("Ah0", label.text);
		Player.Balance = 3;
		// A drop to 3 plays Decrease even though 3 is above the shown 0, so the hidden 7 was
		// tracked.
		Assert.Contains ("Wallet plays Decrease", Play (() => Engine.Frame (1)));
		Assert.Equal ("Ah3", label.text);
	}

	[Fact]
	public void StageLabelShowsSelectedLevel() {
		// Expects the StageLabel from Scene.Build to show the number at once, with no Frame.
		GameState.SelectLevel (42);
		Assert.Equal ("42", Scene.StageLabel.text);
	}
}
