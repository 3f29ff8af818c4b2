/*
 * A pickup launched up and to the right on spawn, which grants health or coins when the player
 * touches it, then plays an effect and is destroyed.
 */
using System.Collections;
using UnityEngine;

public class ItemBonusController : MonoBehaviour {

	/// <summary> Bonus </summary>
	public TypeBonus typeBonus;
	/// <summary> Canvas </summary>
	private CanvasController canvasController;
	/// <summary> Hieu ung </summary>
	public GameObject effect;
	private Rigidbody2D rigidBonus;

	void Start () {
		rigidBonus = gameObject.GetComponent<Rigidbody2D>();
		rigidBonus.velocity = new Vector2(3f, 7f);
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
	}

	void OnCollisionEnter2D(Collision2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Ground") {
			StartCoroutine (Falling ());
		} else if (tag == "Player") {
			Bonus (coll.gameObject);
			Instantiate (effect, gameObject.transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}

	/// <summary> Coroutine cho roi tren mat dat </summary>
	private IEnumerator Falling () {
		// Polls every 0.02 seconds until the item has stopped. It then turns kinematic and makes
		// its collider a trigger, so the player's later touch reaches OnTriggerEnter2D instead of
		// OnCollisionEnter2D.
		while (rigidBonus.velocity != Vector2.zero) {
			yield return new WaitForSeconds (0.02f);
		}
		rigidBonus.isKinematic = true;
		gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.tag == "Player") {
			Bonus (coll.gameObject);
			Instantiate (effect, gameObject.transform.position, Quaternion.identity);
			Destroy (gameObject);
		}
	}

	/// <summary> Ham bonus </summary>
	private void Bonus (GameObject player) {
		// Health adds health and tells the player, a coin gives 20 and a chicken leg 10; any other
		// type gives nothing.
		if (typeBonus == TypeBonus.Health) {
			canvasController.AddHealth ();
			player.GetComponent<Player> ().TouchItemHealth ();
		} else if (typeBonus == TypeBonus.Coin) {
			canvasController.AddCoin (20);
		} else if (typeBonus == TypeBonus.ChickenLeg) {
			canvasController.AddCoin (10);
		}
	}
}
