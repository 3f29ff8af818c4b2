using UnityEngine;
using System.Collections;

/// <summary>
/// Boss that charges once the player is within 5.5 units and needs 6 hits to kill.
/// </summary>
public class Boss3 : MonoBehaviour {

	/// <summary> Máu của boss 3 </summary>
	public Transform blood;

	private TypeZombie typeZombie = TypeZombie.Boss3;
	private readonly int NUMBER_ATTACK = 6;
	private int numberAttackCurrent = 6;

	private Transform tranBoss3;
	private Rigidbody2D rigidBoss3;
	private Animator animBoss3;
	public GameObject[] pieceBoss3;

	private CanvasController canvasController;
	private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
		
	/// <summary> Attack lên player </summary>
	private bool playerAttacked, attacked;
	private IEnumerator ienumAttack;
	private float velocityGo = -0.5f;
	/// <summary> Người chơi đã vào phạm vi tấn công chưa </summary>
	private bool playerInRange;

	void Start () {
		tranBoss3 = gameObject.transform;
		rigidBoss3 = gameObject.GetComponent<Rigidbody2D> ();
		animBoss3 = gameObject.GetComponent<Animator> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player>();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
	}

	void Update () {
		if (!playerInRange) {
			// playerInRange makes this charge happen only once.
			if (tranBoss3.position.x - tranPlayer.position.x < 5.5f) {
				playerInRange = true;
				animBoss3.SetBool ("attack", true);
				rigidBoss3.AddForce (new Vector2 (-250, 0));
			}
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			// A touch while the player attacks costs the boss a hit, knocks it back 80 and stops
			// its attack; otherwise the player dies.
			if (scriptPlayer.GetStateAttack () != StateAttack.NULL) {
				ZombieDie ();
				rigidBoss3.AddForce (new Vector2 (80, 0));
				animBoss3.SetBool ("attack", false);
			} else {
				PlayerDie ();
				animBoss3.SetBool ("attack", false);
			}
		}
	}

	/// <summary> Boss 3 chạy lùi </summary>
	private IEnumerator BossRunBack () {
		yield return new WaitForSeconds(0.1f);
		rigidBoss3.AddForce(new Vector2(30f, 0));
	}

	/// <summary> Zombie bi tieu diet voi ngon lua or do vat </summary>
	public void ZombieDie() {
		numberAttackCurrent--;
		if (numberAttackCurrent == 0) {
			for (int i = 0; i < pieceBoss3.Length; i++) {
				pieceBoss3 [i].transform.parent = null;
				pieceBoss3 [i].SetActive (true);
				pieceBoss3 [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
			}
			canvasController.AddCoin (typeZombie);
			Destroy (gameObject);
		} else {
			// Health bar width is 2 at full health; e.g. 3 of 6 hits left gives 2 × 0.5 = 1.
			blood.localScale = new Vector2(2 * ((float)numberAttackCurrent / NUMBER_ATTACK), 1);
		}
	}

	/// <summary> Player chết </summary>
	private void PlayerDie() {
		player.GetComponent<Animator>().SetTrigger("die");
		scriptPlayer.SetStateRun(StateRun.RunBackLow);
		canvasController.PlayerDie ();
	}

}
