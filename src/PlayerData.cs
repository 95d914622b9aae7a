/*
 * Keeps one shared record of best stars per level, money, upgrade levels and usage counters. Every
 * Balance assignment, including Buy's, is passed to the money handlers. A successful Buy then
 * raises OnSomethingBoughtHandler with true for an upgrade and false for anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerData {
	public class Upgrade {
		public int Level;
	}

	private static PlayerData _instance = new PlayerData ();
	public static PlayerData Instance {
		get { return _instance; }
	}

	public static readonly Upgrade[] Upgrades = { new Upgrade (), new Upgrade (), new Upgrade () };
	private static Action<int> _moneyHandlers;

	public int NumberOfShared;
	public int NumberOfUsedSettleColors;
	public int NUmberOfUsedMoveBackwards;
	public event Action<bool> OnSomethingBoughtHandler;

	// Each level's best stars.
	private Dictionary<int, int> _stars = new Dictionary<int, int> ();
	public int AllStars {
		get { return _stars.Values.Sum (); }
	}

	private int _balance = 0;
	public int Balance {
		get { return _balance; }
		set {
			_balance = value;
			_moneyHandlers?.Invoke (value);
		}
	}

	// A new handler is called at once with the current balance.
	public static void AddMoneyHandler(Action<int> handler) {
		_moneyHandlers += handler;
		handler (Instance.Balance);
	}

	public void SetStars(int level, int stars) {
		// Keeps the higher value: 3 then 1 stays 3, and a level with no record counts as 0.
		_stars[level] = Math.Max (stars, _stars.GetValueOrDefault (level));
	}

	// upgrade is null for an item that is not an upgrade.
	public bool Buy(int price, Upgrade upgrade) {
		// Refuses, changing nothing, when money is short or the upgrade is already at the stage
		// cap.
		if (_balance < price || upgrade != null && upgrade.Level >= Config.Instance.UpgradeStages) {
			return false;
		}
		Balance -= price;
		if (upgrade != null) ++ upgrade.Level;
		OnSomethingBoughtHandler?.Invoke (upgrade != null);
		return true;
	}
}
