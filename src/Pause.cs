/*
 * Runs the pause panel. Each button plays the panel and fade Out animations. AfterAnimation then
 * restores time and the saved sound setting before continuing, reloading or going to the menu.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
		public AudioSource audioClick;
		ManagerMusic managerMusic;
		public GameObject fade;
		/// <summary>
		/// The codes differ from the other panels: 1 is continue, 2 is retry and 3 is menu.
		/// </summary>
		private int function = 0;
		// 1 : continue | 2 : retry | 3 : menu
	
		void Start ()
		{
				managerMusic = new ManagerMusic ();
		}
		
		public void Continue ()
		{
				if (managerMusic.GetSound()) {
						audioClick.Play ();
				}
				function = 1;	
				OperatorGeneral ();
		}
		
		public void Retry ()
		{
				if (managerMusic.GetSound()) {
						audioClick.Play ();
				}
				function = 2;
				OperatorGeneral ();
		}
		
		public void Menu ()
		{
				if (managerMusic.GetSound()) {
						audioClick.Play ();
				}
				function = 3;
				OperatorGeneral ();
		}
	
		void OperatorGeneral ()
		{
				fade.GetComponent<Animator> ().Play ("Out");
				gameObject.GetComponent<Animator> ().Play ("Out");
		}
	
		public void AfterAnimation ()
		{
				fade.SetActive (false);
				Time.timeScale = 1;
				if (CanvasController.soundBefore) {
						managerMusic.SetSound (true);
				}
				switch (function) {
				// Continue only closes the panel, because setting timeScale to 1 above already
				// resumes play.
				case 1:
						//Idle
						break;
				case 2:
						Application.LoadLevel (Application.loadedLevel);
						break;
				case 3:
						Application.LoadLevel (0);
						break;
				}
				gameObject.SetActive (false);
		}
}
