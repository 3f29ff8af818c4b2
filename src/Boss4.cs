using System.Collections;
using UnityEngine;

/// <summary>
/// Boss that shoots fire from mid range and loses one of 5 hits each time an attacking player
/// touches it.
/// </summary>
public class Boss4 : MonoBehaviour {

	/// <summary> Máu của boss 4 </summary>
	public Transform blood;

	private TypeZombie typeZombie = TypeZombie.Ghost;
	private readonly int NUMBER_ATTACK = 5;
	private int numberAttackCurrent = 5;

	private Transform tranBoss4;
	private Rigidbody2D rigidBoss4;
	private Animator animBoss4;
	public GameObject[] pieceBoss4;

	private CanvasController canvasController;
	private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
		
	/// <summary> Attack lên player </summary>
	private bool playerAttacked, attacked;
	public GameObject fireToAttack;
	private IEnumerator ienumAttack;
	/// <summary> The moving item that last hit the boss: one item, one hit </summary>
	private GameObject itemHit;

	void Start () {
		tranBoss4 = gameObject.transform;
		rigidBoss4 = gameObject.GetComponent<Rigidbody2D> ();
		animBoss4 = gameObject.GetComponent<Animator> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player>();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
	}

	void Update () {
		float distance = tranBoss4.position.x - tranPlayer.position.x;
		// Between 2 and 5 units away starts a single attack cycle; attacked blocks restarts until
		// the player comes closer than 2.
		if (!attacked && distance < 5 && distance > 2) {
			attacked = true;
			ienumAttack = WaitAttack ();
			StartCoroutine (ienumAttack);
		} 
		// ienumAttack is set only once the first attack starts; until then there is nothing to stop.
		if (distance < 2 && ienumAttack != null) {
			attacked = false;
			StopCoroutine (ienumAttack);
		}
	}

	/// <summary> chuẩn bị tấn công </summary>
	private IEnumerator WaitAttack () {
		animBoss4.SetTrigger("attack");
		yield return new WaitForSeconds(2);
		// Only prepares a new iterator and does not restart it, so after 2 s no further attack
		// begins until attacked is cleared.
		ienumAttack = WaitAttack ();
	}

	/// <summary> Hành động tấn công được gọi trong sự kiện animation </summary>
	private void TriggerAttack () {
		Instantiate (fireToAttack, gameObject.transform.position + new Vector3 (-0.25f, 0.15f), Quaternion.identity);
	}

	/// <summary> Chạm vào player thì bị đánh nếu player đang tấn công, rồi chạy lùi </summary>
	void OnTriggerStay2D(Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Player") {
			// playerAttacked limits damage to one hit per contact; OnTriggerExit2D resets it.
			if (scriptPlayer.GetStateAttack() != StateAttack.NULL && !playerAttacked) {
				playerAttacked = true;
				scriptPlayer.HitObject ();
				ZombieDie ();
			}
			// Runs on every stay frame, so several knockbacks can be queued while touching.
			StartCoroutine(BossRunBack());
		} else if (tag == "light" || tag == "jar" || tag == "ItemBonus") {
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero && coll.gameObject != itemHit) {
				itemHit = coll.gameObject;
				ZombieDie ();			
			}
		}
	}

	void OnTriggerExit2D (Collider2D coll) {
		if (coll.gameObject.tag == "Player") {
			 playerAttacked = false;
		}
	}

	/// <summary> Boss 4 chạy lùi </summary>
	private IEnumerator BossRunBack () {
		yield return new WaitForSeconds(0.1f);
		rigidBoss4.velocity = new Vector2(7f, 0f);
	}

	/// <summary> Zombie bi tieu diet voi ngon lua or do vat </summary>
	public void ZombieDie() {
		numberAttackCurrent--;
		if (numberAttackCurrent == 0) {
			for (int i = 0; i < pieceBoss4.Length; i++) {
				pieceBoss4 [i].transform.parent = null;
				pieceBoss4 [i].SetActive (true);
				pieceBoss4 [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
			}
			canvasController.AddCoin (typeZombie);
			Destroy (gameObject);
		} else {
			// Bar width 2 × left / 5; e.g. 4 hits left gives 1.6.
			blood.localScale = new Vector2(2 * ((float)numberAttackCurrent / NUMBER_ATTACK), 1);
		}
	}

}
