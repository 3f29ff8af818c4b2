/*
 * Runs the game-over panel. A button picks menu or retry, and both panel and fade play their Out
 * animation. AfterAnimation then restores sound, resumes time, clears the end-of-game flag and
 * loads the chosen scene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
		public AudioSource audioClick;
		ManagerMusic managerMusic;
		public GameObject fade;
		int function;
		// 1 : menu | 2 : retry
	
		void Start ()
		{
				managerMusic = new ManagerMusic ();
				if (managerMusic.GetMusic()) {
						gameObject.GetComponent<AudioSource> ().Play ();
				}
		}

		public void Menu ()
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
	
		void OperatorGeneral ()
		{
				fade.GetComponent<Animator> ().Play ("Out");
				gameObject.GetComponent<Animator> ().Play ("Out");
		}
	
		public void AfterAnimation ()
		{
				if (CanvasController.soundBefore) {
						managerMusic.SetSound (true);
				}
				fade.SetActive (false);
				Time.timeScale = 1;
				CanvasController.isGameOverOrNext = false;
				// Code 1 loads scene 0 and code 2 reloads the current scene; if no button was
				// pressed, function stays 0 and no scene loads.
				switch (function) {
				case 1:
						Application.LoadLevel (0);
						break;
				case 2:
						Application.LoadLevel (Application.loadedLevel);
						break;
				}
				gameObject.SetActive (false);
		}
}
