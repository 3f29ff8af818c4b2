/*
 * Reads and writes the sound and music on/off flags in PlayerPrefs. A stored 1 means on, and a
 * missing key counts as on.
 */
using UnityEngine;

public class ManagerMusic {
	
	public bool GetSound()
	{
		if (PlayerPrefs.GetInt ("sound", 1) == 1)
			return true;
		else
			return false;
	}

	public bool GetMusic()
	{
		if (PlayerPrefs.GetInt ("music", 1) == 1)
			return true;
		else
			return false;
	}

	public void SetSound(bool isOn)
	{
		if (isOn)
			PlayerPrefs.SetInt("sound",1);
		else
			PlayerPrefs.SetInt("sound",0);
	}

	/// <summary>
	/// Unlike SetSound, this takes no value and inverts the stored music flag.
	/// </summary>
	public void SetMusic()
	{
		if (GetMusic ())
			PlayerPrefs.SetInt ("music", 0);
		else
			PlayerPrefs.SetInt ("music", 1);
	}
}
