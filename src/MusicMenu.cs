/*
 * At scene start, plays this object's background AudioSource only if the stored music flag is on.
 */
using UnityEngine;

public class MusicMenu : MonoBehaviour {

	AudioSource audioBGMenu;
	ManagerMusic managerMusic;
	void Start () {
		audioBGMenu = gameObject.GetComponent<AudioSource> ();
		managerMusic = new ManagerMusic ();
		if(managerMusic.GetMusic())
			audioBGMenu.Play ();
	}
	
}
