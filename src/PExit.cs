/*
 * Exit confirmation panel. Yes or No records the answer, plays a click when sound is on, and
 * starts the fade and panel out animations. TriggerAnimExit then restores time and either quits or
 * hides both objects.
 */
using UnityEngine;

public class PExit : MonoBehaviour {

	public GameObject fade;
	Animator animFade;
	Animator animExit;
	/// <summary>
	/// Holds 0 before any answer, 1 for quit and 2 for stay. Any value other than 1 just closes the
	/// panel.
	/// </summary>
	int typeSelect = 0;
	public AudioSource audioClick;
	ManagerMusic managerMusic;
	void Start()
	{
		animExit = gameObject.GetComponent<Animator> ();
		animFade = fade.GetComponent<Animator> ();
		managerMusic = new ManagerMusic ();
	}

	public void Yes()
	{
		typeSelect = 1;
		animFade.Play ("FadeOut");
		animExit.Play ("Out");
		if(managerMusic.GetSound())
			audioClick.Play();
	}
	public void No()
	{
		typeSelect = 2;
		animFade.Play ("FadeOut");
		animExit.Play ("Out");
		if(managerMusic.GetSound())
			audioClick.Play();
	}

	public void TriggerAnimExit()
	{
		Time.timeScale = 1;
		if (typeSelect == 1) {
			Application.Quit ();
		} else {
			fade.SetActive(false);
			gameObject.SetActive (false);
		}
	}
}
