/// <summary>
/// Process-wide settings; UpgradeStages caps each upgrade's level in PlayerData.Buy.
/// </summary>
public class Config {
	private static Config _instance = new Config ();
	public static Config Instance {
		get { return _instance; }
	}

	public int UpgradeStages = 3;
}
