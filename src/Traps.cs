/*
 * Kills the player on contact. A trigger contact starts the die animation and sets the player's
 * run state to Falling if isFalling is set, otherwise RunBackLow. A solid collision always uses
 * RunBackLow and also calls the canvas's PlayerDie, which the trigger path does not.
 */
using UnityEngine;

public class Traps : MonoBehaviour {
	public bool isFalling = false;
	private CanvasController canvasController;
	private bool isCollided = false;
	void Start() {
		canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "Player") {
			Player player = coll.gameObject.GetComponent<Player>();
			coll.gameObject.GetComponent<Animator>().SetTrigger("die");
			if (isFalling) {
				player.SetStateRun(StateRun.Falling);
			} else {
				player.SetStateRun(StateRun.RunBackLow);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Player") {
			Player player = coll.gameObject.GetComponent<Player>();
			coll.gameObject.GetComponent<Animator>().SetTrigger("die");
			canvasController.PlayerDie();
			player.SetStateRun(StateRun.RunBackLow);
		}
	}
}
