// The start: does the engine's part. It builds the scene, plays frames, game events and button clicks.
using UnityEngine;
using UnityEngine.UI;

// Builds every object and runs Frame(0), so each component has had Awake and Start before the
// events below.
Scene.Build ();
var social = CubeOrbitSocial.Instance;
// Completes three levels at three stars each. Each star record comes before its event, so AllStars
// reads 3, then 6, then 9.
for (int level = 1; level <= 3; ++ level) GameState.CompleteLevel (level, 3);
GameState.SelectLevel (10);
// Level 10 at three stars brings AllStars to 12.
GameState.CompleteLevel (10, 3);
GameState.CompleteEndless (1200);
Scene.Endless.Score = 1200;
Scene.Endless.Highscore = 1200;
Scene.Endless.NewHighscore = true;
// Setting Balance calls every money handler with 500. Frame(1) then moves the clock one second for
// any coroutine waiting on it.
PlayerData.Instance.Balance += 500;
Engine.Frame (1);
// This buys upgrade 0, at level 0, for a price of 100: the balance goes from 500 to 400 and the
// upgrade reaches level 1.
PlayerData.Instance.Buy (100, PlayerData.Upgrades[0]);
Engine.Frame (1);
social.OnShareClicked ();
social.OnRateClicked ();
social.ShowAchievements ();
social.ShowLeaderboards ();

/// <summary>The scene as Unity builds it from its file: objects, components, inspector fields.</summary>
public static class Scene {
	public static GameObject SocialButtons = new GameObject ("SocialButtons");
	public static Text MoneyLabel;
	public static Text StageLabel;
	public static EndlessScores Endless;

	public static void Build() {
		SocialButtons.SetActive (false);
		new GameObject ("MainMenu").AddComponent<MainMenu> ().SocialButtons = SocialButtons;
		new GameObject ("CubeOrbitSocial").AddComponent<CubeOrbitSocial> ();
		MoneyLabel = AddLabel ("MoneyLabel");
		MoneyLabel.gameObject.AddComponent<Animator> ();
		MoneyLabel.gameObject.AddComponent<Money> ();
		StageLabel = AddLabel ("StageLabel");
		StageLabel.gameObject.AddComponent<Stage> ();
		Endless = new GameObject ("EndlessPanel").AddComponent<EndlessScores> ();
		Endless.ScoreText = AddLabel ("ScoreText");
		Endless.HighscoreText = AddLabel ("HighscoreText");
		Endless.NewHighscoreObject = new GameObject ("NewHighscore");
		Endless.NewHighscoreObject.SetActive (false);
		Engine.Frame (0);
	}

	public static Text AddLabel(string name) {
		return new GameObject (name).AddComponent<Text> ();
	}
}
