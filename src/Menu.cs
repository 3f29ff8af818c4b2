/*
 * Main menu controller. The Shop, Play and Setting buttons each click if sound is on and record
 * their choice. Each then tints itself, locks the other two and starts the OutMenu animation.
 * TriggerButton later acts on the recorded choice: it pauses time and opens a panel, or it loads
 * the Select scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
	
	Animator anim;

	public Button btnShop;
	public Button btnPlay;
	public Button btnSetting;
	public GameObject pnFade;
	public GameObject pnSetting;
    public GameObject pnHighscore;
	public GameObject pnExit;

	/// <summary>
	/// Stays 0 until a button is pressed. 1 means shop, 2 means play and 3 means setting;
	/// TriggerButton reads it.
	/// </summary>
	byte typeSelect;

	ManagerMusic managerMusic;
	AudioSource audioClick;
    
	void Start()
	{
		managerMusic = new ManagerMusic ();
		audioClick = gameObject.GetComponent<AudioSource>();
		anim = gameObject.GetComponent <Animator>();		

        HighScore.getEmail();
        HighScore.getName();
	}

    public void Shop()
    {
		if(managerMusic.GetSound())
			audioClick.Play();

        typeSelect = 1;
		ControlButtonSelect (btnShop, btnPlay, btnSetting);
		anim.Play ("OutMenu");
    }

	public void Play()
	{
		if(managerMusic.GetSound())
			audioClick.Play();

		typeSelect = 2;
		ControlButtonSelect (btnPlay, btnShop, btnSetting);
		anim.Play ("OutMenu");
		
	}

	public void Setting()
	{
		if(managerMusic.GetSound())
			audioClick.Play();

		typeSelect = 3;
		ControlButtonSelect (btnSetting, btnShop, btnPlay);
		anim.Play ("OutMenu");
		
	}

	public void ExitGame()
	{
		if(managerMusic.GetSound())
			audioClick.Play();

        pnFade.SetActive(true);
        // When MyAdvertisement.isAd() is true, exiting goes through MyAdvertisement.ExitGame.
        // Otherwise the exit confirmation panel opens over the fade panel.
        if(MyAdvertisement.isAd())
        {
			MyAdvertisement.ExitGame();
		}
		else
        {
			pnExit.SetActive (true);
		}
    }


	public void TriggerButton()
	{
		// A value of 0, meaning no button pressed yet, falls through to default and does nothing.
		switch (typeSelect) {
		case 1:
			// Time stays paused until the opened panel's close trigger sets timeScale back to 1.
			Time.timeScale = 0;
			ControlButtonOutSelect (btnShop, btnPlay, btnSetting);
			pnFade.SetActive (true);
            pnHighscore.SetActive(true);
			break;
		case 2:

			ControlButtonOutSelect (btnPlay, btnShop, btnSetting);
			Application.LoadLevel ("Select");
			break;
		case 3:
			Time.timeScale = 0;
			ControlButtonOutSelect (btnSetting, btnShop, btnPlay);
			pnFade.SetActive (true);
			pnSetting.SetActive (true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Turning off raycasts on the other two buttons stops them taking clicks while the chosen one
	/// animates out. Zeroing green and blue leaves the chosen button tinted with only its red and
	/// alpha.
	/// </summary>
	public void ControlButtonSelect(Button select, Button notSelect1, Button notSelect2)
	{
		notSelect1.GetComponent<Image> ().raycastTarget = false;
		notSelect2.GetComponent<Image> ().raycastTarget = false;
		Color color = select.GetComponent <Image>().color;
		color.g = 0;
		color.b = 0;
		select.GetComponent <Image>().color = color;
	}
	public void ControlButtonOutSelect(Button select, Button notSelect1, Button notSelect2)
	{
		notSelect1.GetComponent<Image> ().raycastTarget = true;
		notSelect2.GetComponent<Image> ().raycastTarget = true;
		Color color = select.GetComponent <Image>().color;
		// Green and blue are restored after ControlButtonSelect zeroed them, and the other two
		// buttons are re-enabled.
		color.g = 255;
		color.b = 255;
		select.GetComponent <Image>().color = color;
	}

    
}
