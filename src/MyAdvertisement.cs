using UnityEngine;

/// <summary>
/// The ads and the exit dialog are the Android activity's; HighScore holds the calls to it.
/// </summary>
public class MyAdvertisement {
	public static bool isAd() {
		return Application.platform == RuntimePlatform.Android;
	}

	public static void ShowFullNormal() {
		HighScore.ShowAdmodFull();
	}

	public static void ExitGame() {
		HighScore.ExitGame();
	}
}
