/*
 * Drives a walking monster like the other patrolling ones: inside the 5.5 unit wake range it sets
 * its velocity each frame and turns by ground, player, wall and trap raycasts. Contact is resolved
 * in OnTriggerEnter2D: the camera's trigger removes it silently, a moving light, jar or bonus item
 * or an attacking or airborne player kills it through ZombieDie, and a grounded, non-attacking
 * player dies through PlayerDie. Player references are cached in Start and used by all of these.
 */
using UnityEngine;

public class HugoBehavior : MonoBehaviour {
	private Transform tranHugo;
    private Rigidbody2D rigidHugo;
    private AudioSource audioHugo;
    private ManagerMusic managerMusic;
	private CanvasController canvasController;
	private TypeZombie typeZombie = TypeZombie.Hugo;
	public GameObject[] pieces;
    private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
	private float velocityGo = -0.3f;
    public Transform tranCheckGround;
    private RaycastHit2D hitGroundDown;
    private RaycastHit2D hitGroundLeft;
    private RaycastHit2D hitGroundRight;
    private RaycastHit2D hitPlayerLeft;

    // Use this for initialization
    void Start () {
        tranHugo = gameObject.transform;
        rigidHugo = gameObject.GetComponent<Rigidbody2D> ();
        audioHugo = gameObject.GetComponent<AudioSource>();
        managerMusic = new ManagerMusic ();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player> ();
    }

    // Update is called once per frame
    void Update () {
		// Active while the monster is less than 5.5 units right of the player or anywhere left;
		// e.g. 9 minus 4 gives 5, so it walks.
		if (tranHugo.position.x - tranPlayer.position.x < 5.5f) {
			if (managerMusic.GetSound ()) {
				if (!audioHugo.isPlaying) {
					audioHugo.Play ();
				}
			} else {
				audioHugo.Stop ();
			}
			// Speed 0.3 in velocityGo's direction, with the vertical velocity held at zero.
			rigidHugo.velocity = new Vector2 (velocityGo, 0);

			hitGroundDown = Physics2D.Raycast (tranCheckGround.position, Vector2.down, 0.35f, 1 << LayerMask.NameToLayer ("Ground"));
			hitPlayerLeft = Physics2D.Raycast (tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer ("Player"));
			hitGroundLeft = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			hitGroundRight = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer ("Trap"));

			// The player ray only looks left, so a player found there while walking right makes it
			// turn round.
			if (hitPlayerLeft.collider != null && velocityGo > 0) {
				ChangeDirection ();
			}
			// Turns on (no ground and no player) or a wall or a trap, since && binds before ||.
			if (hitGroundDown.collider == null && hitPlayerLeft.collider == null || hitGroundLeft.collider != null || hitGroundRight.collider != null) {
				ChangeDirection ();
			}
		}
	}

    private void ChangeDirection(){
        tranHugo.localScale = new Vector2(-tranHugo.localScale.x, tranHugo.localScale.y);
        velocityGo = velocityGo * -1;
	}

	void OnTriggerEnter2D(Collider2D coll){
		string tagObject = coll.gameObject.tag;

        if (tagObject == "MainCamera") {
            // Leaving through the camera's trigger gives no coins and no pieces.
            Destroy(gameObject);
        } else if (tagObject == "Player") {
			// The player wins while in an attack state other than NULL or while airborne.
			if (scriptPlayer.GetStateAttack () != StateAttack.NULL || !scriptPlayer.IsGround()) {
				scriptPlayer.HitObject ();
				scriptPlayer.SetStateRun (StateRun.RunToWard);
				ZombieDie ();
			} else {
                PlayerDie();
            }
		} else if (tagObject == "light" || tagObject == "jar") {
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie ();
			}
        } else if (tagObject == "ItemBonus") {
            if (coll.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
                ZombieDie();
            }
        }
    }

    public void ZombieDie(){
        // Coins are added first; pieces are then unparented so the Destroy below leaves them, each
        // pushed 0 to 4 right and 5 to 9 up.
        canvasController.AddCoin(typeZombie);
        for (int i = 0; i < pieces.Length; i++){
            pieces[i].transform.parent = null;
            pieces[i].SetActive(true);
			pieces[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
        }
        scriptPlayer.SoundDieZombie(typeZombie);
        Destroy(gameObject);
    }

    private void PlayerDie(){
		// Starts the player's death: the die trigger, the RunBackLow state and the canvas's own
		// PlayerDie handling.
		player.GetComponent<Animator> ().SetTrigger ("die");
		scriptPlayer.SetStateRun (StateRun.RunBackLow);
		canvasController.PlayerDie ();
	}
}
