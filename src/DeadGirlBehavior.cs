/*
 * Drives a walking monster that wakes once it is less than 5.5 units right of the player (or
 * anywhere left of them), patrols by raycasts, and settles contact with the player or moving
 * objects. Update sets its velocity each frame and turns it through ChangeDirection,
 * OnTriggerEnter2D decides who dies, and ZombieDie scatters the body pieces, adds coins and
 * removes the object. The references found in Start are used by all of these, so Start must run
 * first.
 */
using UnityEngine;

public class DeadGirlBehavior : MonoBehaviour {
	private Transform tranDeadGirl;
    private Rigidbody2D rigidDeadGirl;
    private AudioSource audioDeadGirl;
    private ManagerMusic managerMusic;
	private Transform tranPlayer;
	private Vector3 posTarget;
	private Vector3 posDeadGirl;
    private CanvasController canvasController;
    private TypeZombie typeZombie = TypeZombie.DeadGirl;
    public GameObject[] pieceOfDeadGirl;
    public Transform tranCheckGround;
    private RaycastHit2D hitGroundDown;
    private RaycastHit2D hitGroundLeft;
    private RaycastHit2D hitGroundRight;
    private RaycastHit2D hitPlayerLeft;
    /// <summary>
    /// Horizontal speed whose sign is the walking direction, negative meaning left; ChangeDirection
    /// only flips the sign, so the size stays 0.3.
    /// </summary>
    private float velocityGo = -0.3f;

    // Use this for initialization
    void Start () {
        canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
        tranPlayer = GameObject.FindGameObjectWithTag ("Player").transform;
        tranDeadGirl = gameObject.transform;
		rigidDeadGirl = gameObject.GetComponent<Rigidbody2D> ();
        audioDeadGirl = gameObject.GetComponent<AudioSource>();
        managerMusic = new ManagerMusic ();
    }
	
	// Update is called once per frame
	void Update () {
		// The difference is negative when the monster is left of the player, so it stays active
		// then too; e.g. monster at 10 and player at 6 give 4, under 5.5, so it walks.
		if (tranDeadGirl.position.x - tranPlayer.position.x < 5.5f) {
			if (managerMusic.GetSound ()) {
				if (!audioDeadGirl.isPlaying) {
					audioDeadGirl.Play ();
				}
			} else {
				audioDeadGirl.Stop ();
			}
			// Written every frame, which also holds the vertical velocity at zero while active.
			rigidDeadGirl.velocity = new Vector2 (velocityGo, 0);

			hitGroundDown = Physics2D.Raycast (tranCheckGround.position, Vector2.down, 0.35f, 1 << LayerMask.NameToLayer ("Ground"));
			hitPlayerLeft = Physics2D.Raycast (tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer ("Player"));
			// The wall ray looks 0.15 units in the walking direction, so after a turn it looks the
			// other way from the next frame on.
			hitGroundLeft = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			// Like the wall ray, this one looks the way it walks, and only at the "Trap" layer.
			hitGroundRight = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer ("Trap"));

			// The player ray always points left, so a player found there while walking right turns
			// the monster to face them.
			if (hitPlayerLeft.collider != null && velocityGo > 0) {
				ChangeDirection ();
			}
			// && binds before ||, so this turns on (no ground and no player) or a wall or a trap;
			// while the player ray hits, a missing ground hit alone does not turn it.
			if (hitGroundDown.collider == null && hitPlayerLeft.collider == null || hitGroundLeft.collider != null || hitGroundRight.collider != null) {
				ChangeDirection ();
			}
		}
	}

    private void ChangeDirection()
    {
        // Negating the x scale mirrors the sprite to match the new walking direction.
        tranDeadGirl.localScale = new Vector2(-tranDeadGirl.localScale.x, tranDeadGirl.localScale.y);
        velocityGo = velocityGo * -1;
    }

    void OnTriggerEnter2D(Collider2D coll){
		string tagObject = coll.gameObject.tag;

		// script is null for objects without a Player component; ZombieDie then fetches the
		// player's script itself.
		Player script = coll.gameObject.GetComponent<Player> ();
		if (tagObject == "Player") {
			// The player wins while in any attack state other than NULL or while off the ground;
			// touched on the ground without an attack, the player dies instead.
			if (script.GetStateAttack () != StateAttack.NULL || !script.IsGround()) {
				script.SetStateRun (StateRun.RunToWard);
				script.HitObject ();
				ZombieDie (script);
			} else {
				script.SetStateRun (StateRun.RunBackLow);
				coll.gameObject.GetComponent<Animator> ().SetTrigger ("die");
				canvasController.PlayerDie ();
			}
		} else if (tagObject == "light" || tagObject == "jar") {
			// A light, jar or bonus item kills only while its Rigidbody2D is moving; one at rest
			// does nothing.
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie (script);
			}
        } else if (tagObject == "ItemBonus") {
            if (coll.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
                ZombieDie(script);
            }
        }
    }

    public void ZombieDie(Player scriptPlayer){
        if (scriptPlayer == null) {
            scriptPlayer = tranPlayer.GetComponent<Player>();
        }
        // Pieces are unparented first so destroying this object at the end does not take them with
        // it; each gets an impulse of 0 to 4 right and 5 to 9 up.
        for (int i = 0; i < pieceOfDeadGirl.Length; i++){
            pieceOfDeadGirl[i].transform.parent = null;
            pieceOfDeadGirl[i].SetActive(true);
			pieceOfDeadGirl [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
        }
        canvasController.AddCoin(typeZombie);
        scriptPlayer.SoundDieZombie(typeZombie);
        Destroy(gameObject);
    }
}
