/*
 * Runs the level-complete panel with menu, retry and next-level buttons. Each button plays the
 * panel and fade Out animations. AfterAnimation then unlocks progress, resumes time, restores
 * sound if it was on before the panel opened, and loads a scene.
 */
using Assets.Scripts.Select;
using UnityEngine;

public class NextLevel : MonoBehaviour
{
	
		public AudioSource audioClick;
		ManagerMusic managerMusic;
		public GameObject fade;
		GamePreferences gamePreferences;
		int function = 0;
		// 1 : menu | 2 : retry | 3 : next level
		CanvasController canvasController;
		void Start ()
		{
				gamePreferences = GamePreferences.GetInstance ();
				canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController> ();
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
	
		public void Next ()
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
				// SetUnlockLevel receives the finished level's index for every choice, before
				// levelSelect can change.
				gamePreferences.SetUnlockLevel (SelectController.levelSelect);
				fade.SetActive (false);
				Time.timeScale = 1;
				CanvasController.isGameOverOrNext = false;
				if (CanvasController.soundBefore) {
						managerMusic.SetSound (true);
				}
				switch (function) {
				case 1:
						Application.LoadLevel (0);
						break;
				case 2:
						Application.LoadLevel (Application.loadedLevel);
						break;
				// levelSelect is raised before the reload, so the rebuilt scene uses the next
				// level, including CreateBG's map choice; going from level index 3 to 4 wraps the
				// map back to index 0.
				case 3:
						SelectController.levelSelect++;
						canvasController.ChangeLevel ();
						Application.LoadLevel (Application.loadedLevel);
						break;
				}
				gameObject.SetActive (false);
		}
}
