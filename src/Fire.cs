/*
 * A boss fire shot that waits 0.4 seconds, then flies left at 3 units per second. It kills the
 * player on contact, and it is destroyed there or when it touches an object tagged MainCamera.
 */
using System.Collections;
using UnityEngine;

public class Fire : MonoBehaviour { //Xử lí "ngọn lửa" trong boss 4

	private CanvasController canvasController;

	void Start () {
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
		StartCoroutine ("Fly");
	}

	private IEnumerator Fly () {
		yield return new WaitForSeconds (0.4f);
		gameObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-3f, 0f);
	}

	void OnTriggerEnter2D (Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "MainCamera") {
			Destroy (gameObject);
		} else if (tag == "Player") {
			Die (coll.gameObject);
		}
	}

	private void Die (GameObject player) {
		player.GetComponent<Animator> ().SetTrigger ("die");
		canvasController.PlayerDie ();
		Destroy (gameObject);
	}
}
