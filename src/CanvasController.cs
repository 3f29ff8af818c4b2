/*
 * Holds the in-level HUD state: the life counter and heart icons, the coin count with its animated
 * count-up, and the pause, game-over and next-level panels. On game over or level finish it saves
 * the best coin total per level through ScoreInformation, posts the total to Global.url_up and
 * opens a panel. Before opening a panel it stores the sound setting in the static soundBefore and
 * mutes, so the panel scripts can restore it. The static isGameOverOrNext blocks the Escape pause
 * until a panel script clears it.
 */
using System;
using System.Collections;
using Assets.Scripts.Select;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{

		//Display Health
		public Sprite[] spriteHeart;
		/// <summary>
		/// Each heart covers two life points: heart i shows life 2i+1 and 2i+2.
		/// </summary>
		public Image[] hearts;
		//Display Score
		public Text txtLevel, txtCoin;
		public static readonly int LIFE_PLAYER_DEFAULT = 10;
		int life,coin;
	
		//Star
		public GameObject effectStar;
		public Sprite starWhite, starYellow;
		ScoreInformation scoreInformation;
		private readonly float SPEED_COUNT_DOWN_TEXT_10 = 0.08f;
		public Button btnAttackVer, btnAttackHor;
		public GameObject pNextLevel, pGamOver, pPause, pFade;
		public static bool isGameOverOrNext = false;
		Player player;
		AudioSource audioBonus;
		public AudioSource audioClick;
		ManagerMusic managerMusic;
		public static bool soundBefore;
	
		void Start ()
		{
				managerMusic = new ManagerMusic ();
				audioBonus = gameObject.GetComponent<AudioSource> ();
				player = GameObject.FindGameObjectWithTag ("Player").GetComponent <Player> ();	
				life = LIFE_PLAYER_DEFAULT;
				scoreInformation = new ScoreInformation ();
				ChangeLevel ();
		}
	
		void Update ()
		{
				// Escape opens the pause panel only while no end panel is up and the game is not
				// already paused.
				if (Input.GetKeyDown (KeyCode.Escape) && !isGameOverOrNext && !pPause.activeSelf) {
						PauseGame ();
				}
		}
	
		public void ChangeLevel ()
		{
				// levelSelect counts from zero, so level index 0 shows as Level 1.
				txtLevel.text = "Level " + (SelectController.levelSelect + 1);
		}
		#region Health
		public void PlayerDie ()
		{ //Use When player die
				life--;
				player.PlayerDie ();
				// life is lowered before the redraw, so SetUpDisplayHealth repaints the heart that
				// just lost a point; game over happens only when life reaches exactly zero.
				SetUpDisplayHealth ();   
				if (life == 0) {//GameOver
						isGameOverOrNext = true;
						Time.timeScale = 0;
						MyAdvertisement.ShowFullNormal ();
						pGamOver.SetActive (true);
						pFade.SetActive (true);
						soundBefore = managerMusic.GetSound ();
						if (soundBefore) {
								managerMusic.SetSound (false);
						}
						pGamOver.transform.FindChild ("txtScore").GetComponent<Text> ().text = "Your score : " + coin;

						// The stored best is overwritten, and posted online, only when this run
						// beat it; the text below then shows whichever is higher.
						if (coin > scoreInformation.GetCoin (SelectController.levelSelect)) {
								scoreInformation.SetCoin (SelectController.levelSelect, coin);  
								UpHighScore ();
						}
						int coinNow = scoreInformation.GetCoin (SelectController.levelSelect);
						pGamOver.transform.FindChild ("txtBestScore").GetComponent<Text> ().text = "Your Best Score : " + coinNow;
						pGamOver.GetComponent<Animator> ().Play ("In");
						pFade.GetComponent<Animator> ().Play ("In");
				}
		}
	
		public int GetLife ()
		{
				return life;
		}
	
		public void AddHealth ()
		{
				if (managerMusic.GetSound()) {
						audioBonus.Play ();
				}
				if (life + 1 <= LIFE_PLAYER_DEFAULT) {
						life++;
						// Example: life going from 6 to 7 gives index 3 and remainder 1, so
						// hearts[3] gets sprite 1; going from 7 to 8 gives remainder 0, so
						// hearts[3] gets sprite 2. A pickup at full life still plays the sound but
						// changes nothing.
						int index = life / 2;
						int remainder = life % 2;
						if (remainder == 0) {
								hearts [index - 1].sprite = spriteHeart [2];
						} else {
								hearts [index].sprite = spriteHeart [1];
						}
				}
		}
	
		void SetUpDisplayHealth ()
		{
				// Repaints only the heart that covers the new life value: life 9 sets hearts[4] to
				// sprite 1, and life 8 sets hearts[4] to sprite 0.
				int index = life / 2;
				int remainder = life % 2;
				hearts [index].sprite = spriteHeart [remainder];
		}
		#endregion

		#region Coin
	
		public void AddCoin (TypeZombie typeZombie)
		{
				// The enum's numeric value is used as the coin amount.
				StartCoroutine (CountUpCoin ((int)typeZombie));
		}

	
		public void AddCoin ()
		{
				coin++;
				txtCoin.text = coin + string.Empty;
		}
	
		public void AddCoin (int numberCoin)
		{
				if (managerMusic.GetSound()) {
						audioBonus.Play ();
				}
				StartCoroutine (CountUpCoin (numberCoin));
		}
	
		IEnumerator CountUpCoin (int coinAdd)
		{
				// The delay per coin shrinks as the amount grows, so the count-up lasts about 0.8
				// seconds: 10 coins tick every 0.08 s, and 20 coins every 0.04 s. For zero or
				// negative amounts the loop never runs.
				float speed = SPEED_COUNT_DOWN_TEXT_10 / (coinAdd / 10f);
				for (int i=coinAdd; i>0; i--) {
						yield return new WaitForSeconds (speed);
						coin++;
						txtCoin.text = coin + string.Empty;
				}
		}
		#endregion
	
		#region GameOver
		public void PauseGame ()
		{
				if (managerMusic.GetSound()) {
						audioClick.Play ();
				}
				Time.timeScale = 0;
				pPause.SetActive (true);
				pFade.SetActive (true);
				soundBefore = managerMusic.GetSound ();
				if (soundBefore) {
						managerMusic.SetSound (false);
				}
				pPause.GetComponent<Animator> ().Play ("In");
				pFade.GetComponent<Animator> ().Play ("In");
		}

		public void FinishGame ()
		{
				isGameOverOrNext = true;
				if (coin > scoreInformation.GetCoin (SelectController.levelSelect)) {
						scoreInformation.SetCoin (SelectController.levelSelect, coin);
						UpHighScore ();
				}
				scoreInformation.SetLife (SelectController.levelSelect, life);
				// Unlike game over, time keeps running here, which the star coroutine's
				// WaitForSeconds needs in order to finish.
				Time.timeScale = 1;
				MyAdvertisement.ShowFullNormal ();
				pNextLevel.SetActive (true);
				pFade.SetActive (true);
				soundBefore = managerMusic.GetSound ();
				if (soundBefore) {
						managerMusic.SetSound (false);
				}
				pNextLevel.transform.FindChild ("txtScore").GetComponent<Text> ().text = "Your score : " + coin;
				int bestCoin = scoreInformation.GetCoin (SelectController.levelSelect);
				pNextLevel.transform.FindChild ("txtBestScore").GetComponent<Text> ().text = "Your best score : " + bestCoin;
				StartCoroutine (ExplosionStar ());
				pNextLevel.GetComponent<Animator> ().Play ("In");
				pFade.GetComponent<Animator> ().Play ("In");
		}
		#endregion
	
		IEnumerator ExplosionStar ()
		{
				// The star count comes from the remaining life; after a 0.2 s delay, children
				// named Star1 up to StarN turn yellow.
				int numbStar = scoreInformation.GetStar (life);
				yield return new WaitForSeconds (0.2f);
		
				for (int i =0; i<numbStar; i++) {
						GameObject star = pNextLevel.transform.FindChild ("Star" + (i + 1)).gameObject;
						star.GetComponent<Image> ().sprite = starYellow;
				}
		}
	
		public void CanControlPlayer (bool canControlPlayer)
		{
				btnAttackVer.gameObject.SetActive (canControlPlayer);
				btnAttackHor.gameObject.SetActive (canControlPlayer);
		}
	
		public void CanTouchButton (bool can)
		{
				// Stops touches on the attack buttons but leaves them visible, whereas
				// CanControlPlayer hides them.
				btnAttackVer.GetComponent<Image> ().raycastTarget = can;
				btnAttackHor.GetComponent<Image> ().raycastTarget = can;
		}
	
		IEnumerator PostHighScore (string _url)
		{
				WWW hs_get = new WWW (_url);
				yield return hs_get;
		}
	
		void UpHighScore ()
		{

				string uuid = SystemInfo.deviceUniqueIdentifier;
	
				string email = PlayerPrefs.GetString (Global._pf_email);
				string username = PlayerPrefs .GetString (Global._pf_name);
				// Uses the name Player when no name is stored.
				if (string.IsNullOrEmpty (username)) {
						username = "Player";
				}
				// Sends the total coins, name, device id, email and Global.id, each escaped for the URL.
				string url = string.Format (Global.url_up, scoreInformation.GetTotalCoin (), Uri.EscapeDataString (username), uuid, Uri.EscapeDataString (email), Global.id);
				StartCoroutine (PostHighScore (url));
		}
}
