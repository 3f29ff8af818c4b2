/*
 * Handles a thrown ball's collisions. An object tagged MainCamera always deactivates it, and
 * ground deactivates it unless ballCanThump is set. A player touching a thumpable ball knocks it
 * away if the player is attacking and not falling fast; every other player contact deactivates the
 * ball and kills the player.
 */
using UnityEngine;

public class BallBatAttack : MonoBehaviour {

	public bool ballCanThump;
	bool rotateBall;
	private CanvasController canvasController;
	void Start () {
		canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
	}

	void Update() {
		if (rotateBall) {
			gameObject.transform.Rotate(new Vector3(0, 0, 6));
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "MainCamera") {
			gameObject.SetActive(false);
		} else if (tag == "Ground") {
			if (!ballCanThump) {
				gameObject.SetActive(false);
			}
		} else if (coll.gameObject.tag == "Player") {
			if (ballCanThump) {
				// The player's vertical velocity must be above -1.5. For example, -1.0 passes and
				// -2.0 fails, even during an attack.
				if (coll.gameObject.GetComponent<Rigidbody2D>().velocity.y > -1.5f &&
                    coll.gameObject.GetComponent<Player>().GetStateAttack() != StateAttack.NULL) {
					rotateBall = true;
					// The impulse sends the ball up and to the right, and rotateBall makes Update
					// spin it 6 degrees every frame from then on.
					gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(4f, 14f), ForceMode2D.Impulse);
				} else {
					Die(coll.gameObject);
				}
			} else {
				Die(coll.gameObject);
			}
		}
	}

	void Die(GameObject player) {
		gameObject.SetActive(false);
		player.GetComponent<Animator>().SetTrigger("die");
		canvasController.PlayerDie();
	}
}
