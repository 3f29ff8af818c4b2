/*
 * When the player enters this trigger, moves the player to the checkpoint through Player.Revival.
 * One second later it reactivates the player object and calls the canvas's PlayerDie.
 */
using UnityEngine;
using System.Collections;

public class Revival : MonoBehaviour {

	private CanvasController canvasController;
	public GameObject checkPoint;

	void Start () {
		canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
	}

	void OnTriggerEnter2D(Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Player") {
			coll.gameObject.GetComponent<Player>().Revival(checkPoint.transform.position);
			StartCoroutine(RevivalAppear(coll.gameObject));
		}
	}

	private IEnumerator RevivalAppear(GameObject player) {
		yield return new WaitForSeconds(1f);
		player.SetActive(true);
		canvasController.PlayerDie();
	}
}
