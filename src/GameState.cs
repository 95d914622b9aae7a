/*
 * Static event hub: SelectLevel, CompleteLevel and CompleteEndless each raise one event for
 * whatever handlers are subscribed. With no handlers the ?. calls do nothing, which leaves only
 * CompleteLevel's star record.
 */
using System;

public class Level {
	public int Number;
}

public static class GameState {
	public class LevelCompletedEvent {
		public Level Level;
	}

	public class LevelSelectEvent {
		public int LevelNumber;
	}

	public static event Action<LevelCompletedEvent> LevelCompletEventHandler;
	public static event Action<int> EndlessCompletHandler;
	public static event Action<LevelSelectEvent> LevelSelectEventHandler;

	public static void SelectLevel(int number) {
		LevelSelectEventHandler?.Invoke (new LevelSelectEvent { LevelNumber = number });
	}

	// The stars are recorded first: the handlers read the new total.
	public static void CompleteLevel(int number, int stars) {
		PlayerData.Instance.SetStars (number, stars);
		// The event carries only the level number, not the stars.
		LevelCompletEventHandler?.Invoke (new LevelCompletedEvent { Level = new Level { Number = number } });
	}

	public static void CompleteEndless(int score) {
		EndlessCompletHandler?.Invoke (score);
	}
}
