/*
 * Runs a walking monster with the same 5.5 unit wake range and raycast patrol as the others, plus
 * an attack animation triggered whenever the player is within 1.5 units to its left. The move flag
 * gates walking: player contact clears it, and ZombieDie clears it for good, halts the body,
 * disables its collider and plays a death sound and animation instead of removing the object. Two
 * AudioSources are used by index, the first for the walking loop and the second for the death
 * sound, so the object needs at least two.
 */
using UnityEngine;

public class DeadManBehavior : MonoBehaviour {
	private Transform tranDeadMan;
    private Rigidbody2D rigidDeadMan;
	private Animator animDeadMan;
	private AudioSource[] audioDeadMan;
    private ManagerMusic managerMusic;
    private Vector3 posTarget;
	private Vector3 posDeadMan;
	private Vector2 posRayCast;
	private Transform tranPlayer;
	private CanvasController canvasController;
	/// <summary>
	/// Cleared on any player contact and on death; Update walks only while it is true, and nothing
	/// here sets it back.
	/// </summary>
	private bool move;
    private TypeZombie typeZombie = TypeZombie.DeadMan;
    public Transform tranCheckGround;
    private RaycastHit2D hitGroundDown;
	private RaycastHit2D hitGroundLeft;
	private RaycastHit2D hitGroundRight;
	private RaycastHit2D hitPlayerLeft;
	private float velocityGo = -0.3f;

    void Start () {
		move = true;
		tranDeadMan = gameObject.transform;
		animDeadMan = gameObject.GetComponent<Animator> ();
        rigidDeadMan = gameObject.GetComponent<Rigidbody2D> ();
		audioDeadMan = gameObject.GetComponents<AudioSource> ();
        managerMusic = new ManagerMusic ();

		tranPlayer = GameObject.FindGameObjectWithTag ("Player").transform;
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController> ();
    }

    // Update is called once per frame
    void Update () {
		// The attack ray starts 0.1 below the monster and follows it as it walks.
		posRayCast = new Vector2 (tranDeadMan.position.x, tranDeadMan.position.y-0.1f);
		// Checked every frame, before and apart from the move test, so the attack trigger can
		// still fire while the monster is halted.
		if (Physics2D.Raycast (posRayCast, Vector2.left, 1.5f, 1 << LayerMask.NameToLayer ("Player")).collider != null) {
			animDeadMan.SetTrigger ("attack");
		}
		// Both the range test and the move flag must pass; e.g. monster at 10 and player at 5 give
		// 5, under 5.5, so it walks.
		if (tranDeadMan.position.x - tranPlayer.position.x < 5.5f && move) {
			if (managerMusic.GetSound ()) {
				if (!audioDeadMan [0].isPlaying) {
					audioDeadMan [0].Play ();
				}
			} else {
				audioDeadMan [0].Stop ();
			}
			rigidDeadMan.velocity = new Vector2 (velocityGo, 0);
			hitGroundDown = Physics2D.Raycast (tranCheckGround.position, Vector2.down, 0.35f, 1 << LayerMask.NameToLayer ("Ground"));
			hitPlayerLeft = Physics2D.Raycast (tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer ("Player"));
			hitGroundLeft = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			hitGroundRight = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer ("Trap"));

			if (hitPlayerLeft.collider != null && velocityGo > 0) {
				ChangeDirection ();
			}
			// Same turn rule as the other walkers: (no ground and no player) or a wall or a trap,
			// since && binds before ||.
			if (hitGroundDown.collider == null && hitPlayerLeft.collider == null || hitGroundLeft.collider != null || hitGroundRight.collider != null) {
				ChangeDirection ();
			}
		}
	}

    void OnTriggerEnter2D(Collider2D coll){
		string tagObject = coll.gameObject.tag;
		Player script = coll.gameObject.GetComponent<Player> ();
		if (tagObject == "Player") {
			// Stopping before the outcome is known means that when the player loses this contact
			// the monster stays standing where they met.
			move = false;
			rigidDeadMan.velocity = Vector2.zero;
			// The player wins while in an attack state other than NULL or while airborne;
			// otherwise the player gets the die trigger and the canvas is told.
			if (script.GetStateAttack () != StateAttack.NULL || !script.IsGround()) {
				script.SetStateRun (StateRun.RunToWard);
				script.HitObject ();
				ZombieDie (script);
			} else {
				coll.gameObject.GetComponent<Animator> ().SetTrigger ("die");
				canvasController.PlayerDie ();
			}
		} else if (tagObject == "light" || tagObject == "jar") {
			// ZombieDie ignores its argument, so script may be null for a light, jar or bonus
			// item.
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie (script);
			}
        } else if (tagObject == "ItemBonus") {
            if (coll.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
                ZombieDie(script);
            }
        }
    }

    /// <summary>
    /// Unlike the other monsters this one is never destroyed here; it stays in the scene, halted
    /// and no longer touched, with its "die" animation flag set.
    /// </summary>
    private void ZombieDie(Player scriptPlayer){
		move = false;
		rigidDeadMan.velocity = Vector2.zero;
		// With the collider off no further trigger calls arrive, so later contact cannot kill it
		// again or add coins twice.
		GetComponent<Collider2D> ().enabled = false;
		// The second AudioSource plays the death sound only when sound is on and it is not already
		// playing.
		if (managerMusic.GetSound ()) {
			if (!audioDeadMan [1].isPlaying) {
				audioDeadMan [1].Play ();
			}
		} else {
			audioDeadMan [1].Stop ();
		}
        
		animDeadMan.SetBool ("die", true);
        canvasController.AddCoin(typeZombie);
    }

    private void ChangeDirection()
    {
        // Mirrors the sprite by negating the x scale, matching the flipped walking direction.
        tranDeadMan.localScale = new Vector2(-tranDeadMan.localScale.x, tranDeadMan.localScale.y);
        velocityGo = velocityGo * -1;
    }
}
