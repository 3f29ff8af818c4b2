/*
 * Moves this object from start to mid at 2.8 units per second; on reaching mid it shows thumb,
 * breaks the door, sets the player running and the camera to Front, then moves on to end at 3
 * units per second before destroying the three markers and itself. indexFragment holds the stage,
 * 1 or 2.
 */
using UnityEngine;

public class DragonBreakDoor : MonoBehaviour {
	public GameObject thumb;
	public Transform start;
	public Transform mid;
	public Transform end;
	public GameObject doorBreak;
	private byte indexFragment;
	private Vector3 startPosition;
	public GameObject player;

	// Use this for initialization
	void Start() {
		indexFragment = 1;
		gameObject.transform.position = start.position;
	}

	// Update is called once per frame
	void Update() {
		if (indexFragment == 1) {
			startPosition = gameObject.transform.position;
			if (startPosition != mid.position) {
				// MoveTowards never overshoots, so the position reaches mid and the else branch
				// runs; e.g. 5.6 units away takes about 2 seconds.
				gameObject.transform.position = Vector3.MoveTowards (startPosition, mid.position, 2.8f * Time.deltaTime);
			} else {
				indexFragment = 2;
				thumb.SetActive (true);

				doorBreak.GetComponent<Door1Break> ().BreakDoor ();

				player.GetComponent<Player> ().stateRun = StateRun.RunToWard;
				CameraController.stateMove = StateMove.Front;
			}
		} else if (indexFragment == 2) {
			startPosition = gameObject.transform.position;
			if (startPosition != end.position) {
				gameObject.transform.position = Vector3.MoveTowards (startPosition, end.position, 3f * Time.deltaTime);
			} else {
				Destroy (start.gameObject);
				Destroy (mid.gameObject);
				Destroy (end.gameObject);
				Destroy (gameObject);
			}
		}
	}
}
