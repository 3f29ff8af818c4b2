/*
 * Runs an intro pan and then a follow camera. The camera first slides left to a fixed point. It
 * then breaks the door, starts the player's run, unlocks the attack buttons, and from then on
 * eases along behind the player. The static stateMove switches between the two phases.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
		public Vector3 startPosition, targetPosition;
		public GameObject player;
		Vector3 currentVelocity;
		public static StateMove stateMove;
		private float cameraSpeed = 0.4f;
		public GameObject doorBreak;
		CanvasController canvasController;
	
	
		void Start ()
		{
				stateMove = StateMove.Back;
				startPosition = gameObject.transform.position;
				// The intro target sits 1.6 units left of the start, so at 1 unit per second the
				// pan takes about 1.6 seconds.
				targetPosition = new Vector3 (startPosition.x - 1.6f, startPosition.y, startPosition.z);
				canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController> ();
				if (new ManagerMusic ().GetMusic()) {
						gameObject.GetComponent<AudioSource> ().Play ();
				}
		}
	
	
		void Update ()
		{
				if (stateMove == StateMove.Back) { 
						startPosition = gameObject.transform.position;
						if (startPosition != targetPosition) {
								gameObject.transform.position = Vector3.MoveTowards (startPosition, targetPosition, 1f * Time.deltaTime);
						} else {
								doorBreak.GetComponent<Door1Break> ().BreakDoor ();
								Player pl = player.GetComponent<Player> ();
								pl.stateRun = StateRun.RunToWard;
								pl.AttackHorizontal ();
								canvasController.CanTouchButton (true);
								stateMove = StateMove.Front;
						}
				} else if (stateMove == StateMove.Front) {
						// orthographicSize times aspect is half the view width, so halving it
						// keeps the player a quarter of the view width left of centre, while y and
						// z stay where they are.
						Vector3 targetPosition = new Vector3 (player.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect / 2f, transform.position.y, transform.position.z);
						transform.position = Vector3.SmoothDamp (transform.position, targetPosition, ref currentVelocity, cameraSpeed);
				}
		}
	
		/// <summary>
		/// Any piece or jar that touches the camera's trigger is destroyed.
		/// </summary>
		private void OnTriggerEnter2D (Collider2D coll)
		{
				string collTag = coll.gameObject.tag;
				if (collTag == "piece" || collTag == "jar") {
						Destroy (coll.gameObject);
				}
		}
}
