/*
 * Settings panel. Start shows sprites matching the stored flags, and the two buttons toggle the
 * sound and music flags along with their sprites. Close fades the panel out. TriggerAnimSetting
 * then resumes time, replays the menu animation and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour {
	ManagerMusic managerMusic;
	
	public GameObject fade;
	public GameObject menu;
	
	Animator animFade;
	Animator animSetting;
	Animator animMenu;

	public Button btnSound;
	public Button btnMusic;

	public Sprite soundOn;
	public Sprite soundOff;
	public Sprite musicOn;
	public Sprite musicOff;

	public AudioSource audioClick;
	public AudioSource audioBGMenu;



	void Start()
	{
		managerMusic = new ManagerMusic ();
		animSetting = gameObject.GetComponent<Animator> ();
		animFade = fade.GetComponent<Animator> ();
		animMenu = menu.GetComponent<Animator> ();
		if (managerMusic.GetSound())
			btnSound.image.sprite = soundOn;
		else
			btnSound.image.sprite = soundOff;

		if (managerMusic.GetMusic())
			btnMusic.image.sprite = musicOn;
		else
			btnMusic.image.sprite = musicOff;

	}

	public void Sound()
	{
		// The click plays only when sound is turned on, because when turning it off the new state
		// means silence.
		if (managerMusic.GetSound()) {
			btnSound.image.sprite = soundOff;
			managerMusic.SetSound(false);}
		else
		{
			btnSound.image.sprite = soundOn;
			audioClick.Play();
			managerMusic.SetSound(true);
		}
	}

	public void Music()
	{
		// The flag is flipped first, then read back, so the sprite and the play or stop decision
		// follow the new state.
		managerMusic.SetMusic ();
		if (managerMusic.GetMusic ()) {
			btnMusic.image.sprite = musicOn;
			// This click follows the separate sound flag, even though music has just been switched
			// on.
			if (managerMusic.GetSound ()) {
				audioClick.Play ();
			}
			audioBGMenu.Play ();
		}
		else{
			btnMusic.image.sprite = musicOff;
			audioBGMenu.Stop();
		}
	}

	public void Close()
	{
		animFade.Play ("FadeOut");
		animSetting.Play ("FadeOut");
		if (managerMusic.GetSound ())
			audioClick.Play ();
	}


	public void TriggerAnimSetting()
	{
		Time.timeScale = 1;
		animMenu.Play ("Menu");
		fade.SetActive(false);
		gameObject.SetActive (false);
	}

}
