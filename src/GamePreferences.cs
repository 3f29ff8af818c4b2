using UnityEngine;

public class GamePreferences {
	public static readonly string UNLOCK_LEVEL = "UNLOCKLEVEL";
	private static GamePreferences instance;

	public static GamePreferences GetInstance() {
		if (instance == null) {
			instance = new GamePreferences();
		}
		return instance;
	}

	/// <summary>
	/// Keeps the highest level unlocked: the one after the level just played.
	/// </summary>
	public void SetUnlockLevel(int levelPlayed) {
		if (levelPlayed + 1 > PlayerPrefs.GetInt(UNLOCK_LEVEL, 0)) {
			PlayerPrefs.SetInt(UNLOCK_LEVEL, levelPlayed + 1);
		}
	}
}
