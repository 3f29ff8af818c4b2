/*
 * Closes the highscore panel. Close starts the fade and close animations. TriggerAnimSetting then
 * restores time, replays the menu animation and hides the fade and the panel.
 */
using UnityEngine;

public class PHighscore : MonoBehaviour {

	public GameObject fade;
    public Animator animMenu;

	public AudioSource audioClick;
	
	public void Close()
	{
		fade.GetComponent<Animator> ().Play("FadeOut");
        
		gameObject.GetComponent<Animator> ().Play("Close");

		// A new ManagerMusic is enough here because the flag is read straight from PlayerPrefs.
		if(new ManagerMusic().GetSound())
			audioClick.Play();
	}

	public void TriggerAnimSetting()
	{
		Time.timeScale = 1;
		animMenu.Play ("Menu");
		fade.SetActive(false);
		gameObject.SetActive (false);
	}
}
