/*
 * Patrols a ledge once the player is close, then either dies or kills the player on contact. Each
 * frame in range, Update sets a fixed horizontal velocity, casts four short rays from
 * tranCheckGround and flips direction through ChangeDirection. OnTriggerEnter2D picks ZombieDie or
 * PlayerDie from the player's attack and ground state. Start caches the player, its Player
 * component and the canvas controller, which every outcome reads.
 */
using UnityEngine;

/// <summary>
/// Monster like the others, with a wider wake-up range and a stronger sideways burst when killed.
/// </summary>
public class DinosaurBehaivor : MonoBehaviour {
	private Transform transDinosaur;
    private Rigidbody2D rigidDinosaur;
    private AudioSource audioDinosaur;
    private ManagerMusic managerMusic;
	private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
    public GameObject[] pieces;
    private CanvasController canvasController;
    private TypeZombie typeZombie = TypeZombie.Dinosaur;
    public Transform tranCheckGround;
    private RaycastHit2D hitGroundDown;
    private RaycastHit2D hitGroundLeft;
    private RaycastHit2D hitGroundRight;
    private RaycastHit2D hitPlayerLeft;
    private float velocityGo = -0.3f;

    // Use this for initialization
    void Start () {
        transDinosaur = gameObject.transform;
        rigidDinosaur = gameObject.GetComponent<Rigidbody2D> ();
        audioDinosaur = gameObject.GetComponent<AudioSource>();
        managerMusic = new ManagerMusic ();
		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		// Cached once, so a kill by a falling object still has a player to play the death sound.
		scriptPlayer = player.GetComponent<Player> ();
        canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
    }

    // Update is called once per frame
    void Update () {
        // Equivalent to distance ahead of the player being under 6.5.
        if (transDinosaur.position.x - tranPlayer.position.x - 6.5f < 0) {
            // Velocity is overwritten each frame, so vertical speed from gravity is dropped while
            // in range.
            rigidDinosaur.velocity = new Vector2 (velocityGo, 0);

			hitGroundDown = Physics2D.Raycast (tranCheckGround.position, Vector2.down, 0.35f, 1 << LayerMask.NameToLayer ("Ground"));
			// Always looks left, whatever the walking direction.
			hitPlayerLeft = Physics2D.Raycast (tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer ("Player"));
			// Both this wall ray (0.15, "Ground") and the trap ray (0.45, "Trap") look the way the
			// monster walks.
			hitGroundLeft = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			hitGroundRight = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer ("Trap"));

			if (hitPlayerLeft.collider != null && velocityGo > 0) {
				ChangeDirection ();
			}
			// && binds tighter than ||. Both ifs can fire in one frame: walking right with the
			// player on the left ray and a wall ahead flips twice, so there is no net turn.
			if (hitGroundDown.collider == null && hitPlayerLeft.collider == null || hitGroundLeft.collider != null || hitGroundRight.collider != null) {
                ChangeDirection();
			}

            // With sound off, the clip is stopped every frame while in range.
            if (managerMusic.GetSound()) {
                if (!audioDinosaur.isPlaying) {
                    audioDinosaur.Play();
                }
            } else {
                audioDinosaur.Stop();
            }
        }
    }

    private void ChangeDirection(){
        // Mirroring and negating velocity stay paired so facing matches motion.
        transDinosaur.localScale = new Vector2(-transDinosaur.localScale.x, transDinosaur.localScale.y);
        velocityGo = velocityGo * -1;
	}

	void OnTriggerEnter2D(Collider2D coll){
		string tagObject = coll.gameObject.tag;

        // Touching the camera's trigger removes the monster without coins or sound.
        if (tagObject == "MainCamera") {
            Destroy(gameObject);
        } else if (tagObject == "Player") {
			// Any attack state other than NULL, or being airborne, means the player wins.
			if (scriptPlayer.GetStateAttack () != StateAttack.NULL || !scriptPlayer.IsGround()) {
				scriptPlayer.HitObject ();
				scriptPlayer.SetStateRun (StateRun.RunToWard);
				ZombieDie ();
			} else {
				PlayerDie ();
			}
        } else if (tagObject == "light" || tagObject == "jar") {
			// A light or jar at rest kills nothing; only a moving one does.
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie ();
			}
		} else if (tagObject == "ItemBonus") {
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie ();
			}
		}
    }

    public void ZombieDie(){
        // Coins are added before the pieces spawn; the order does not matter since nothing here
        // reads them.
        canvasController.AddCoin(typeZombie);
        for (int i = 0; i < pieces.Length; i++){
            // Unparented so the pieces survive the Destroy below.
            pieces[i].transform.parent = null;
            pieces[i].SetActive(true);
            // Pieces always fly right, 3 to 5 sideways and 5 to 7 up.
            pieces[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range (3f, 5f), Random.Range (5f, 7f)), ForceMode2D.Impulse);
        }
        scriptPlayer.SoundDieZombie(typeZombie);
        Destroy(gameObject);
    }

    private void PlayerDie(){
		player.GetComponent<Animator> ().SetTrigger ("die");
		scriptPlayer.SetStateRun (StateRun.RunBackLow);
		canvasController.PlayerDie ();
	}

}
