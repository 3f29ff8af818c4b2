using UnityEngine;

/// <summary>
/// Walking creature that patrols near the player and explodes on contact, killing both unless the
/// player is attacking or in the air.
/// </summary>
public class BigEyeBehavior : MonoBehaviour {

	private TypeZombie typeZombie = TypeZombie.BigEye;
	private Transform tranBigEye;
	private Rigidbody2D rigidBigEye;
	private AudioSource audioBigEye;
	private ManagerMusic managerMusic;
	public GameObject particalSystemExplosion;
	/// <summary> Chuẩn bị tấn công </summary>
	private bool prepareAttack;
	private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
	public GameObject[] pieceOfBigEyes;
	private CanvasController canvasController;
	public Transform tranCheckGround;
	private RaycastHit2D hitGroundDown, hitGroundLeft, hitGroundRight, hitPlayerLeft;
	private float velocityGo = -0.3f;

	void Start () {
		tranBigEye = gameObject.transform;
		rigidBigEye = GetComponent <Rigidbody2D>();
		audioBigEye = gameObject.GetComponent<AudioSource>();
		managerMusic = new ManagerMusic();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player> ();
	}

	void Update () {
		// After a touch the explosion runs each frame; PrepareAttackPlayer destroys this object,
		// so it runs only once in practice.
		if (prepareAttack) {
			PrepareAttackPlayer ();
		} else if (tranBigEye.position.x - tranPlayer.position.x < 5.5f) {
			if (managerMusic.GetSound()) {
				if (!audioBigEye.isPlaying) {
					audioBigEye.Play();
				}
			} else {
				audioBigEye.Stop();
			}
			rigidBigEye.velocity  = new Vector2(velocityGo, 0);

			// All rays start at tranCheckGround; the wall and trap rays look the way it walks,
			// hitGroundRight checking for traps 0.45 ahead instead of ground.
			hitGroundDown = Physics2D.Raycast (tranCheckGround.position, Vector2.down, 0.35f, 1 << LayerMask.NameToLayer ("Ground"));
			hitPlayerLeft = Physics2D.Raycast (tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer ("Player"));
			hitGroundLeft = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer ("Ground"));
			hitGroundRight = Physics2D.Raycast (tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer ("Trap"));
			// Turns back toward the player if the player is behind while walking right.
			if (hitPlayerLeft.collider != null && velocityGo > 0) {
				ChangeDirection ();
			}
			// Turns at a ledge (no ground below unless the player is in the way) or at a wall or
			// trap ahead.
			if ((hitGroundDown.collider == null && hitPlayerLeft.collider == null)
				|| (hitGroundLeft.collider != null || hitGroundRight.collider != null)) {
				ChangeDirection ();
			}
		}
	}

	/// <summary> Doi huong di chuyeyn </summary>
	private void ChangeDirection() {
		// Flipping localScale.x mirrors the sprite to match the new velocity sign.
		tranBigEye.localScale = new Vector2(-tranBigEye.localScale.x, tranBigEye.localScale.y);
		velocityGo *= -1;
	}

	/// <summary> Phat nổ rồi chết áp tới player </summary>
	public void PrepareAttackPlayer() {
		// Unparented so the explosion effect outlives this object, which ZombieDie destroys.
		particalSystemExplosion.SetActive (true);
		particalSystemExplosion.transform.parent = null;
		if (managerMusic.GetSound()) {
			particalSystemExplosion.GetComponent<AudioSource>().Play();
		}
		PlayerDie ();
		ZombieDie ();
	}

	/// <summary> Chạm vào player thì tấn công player </summary>
	void OnTriggerStay2D(Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Player") {
			// An attacking or airborne player kills the creature and is pushed forward; a
			// grounded, idle player is stopped and the explosion set up here kills them next frame.
			if (scriptPlayer.GetStateAttack() != StateAttack.NULL || !scriptPlayer.IsGround()) {
				scriptPlayer.HitObject();
				scriptPlayer.SetStateRun(StateRun.RunToWard);
				ZombieDie ();
			} else {
				prepareAttack = true;
				scriptPlayer.SetStateRun (StateRun.Idle);
			}
		} else if (tag == "light" || tag == "jar" || tag == "ItemBonus") {
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				ZombieDie ();			
			}
		}
	}

	/// <summary> Zombie bi tieu diet voi ngon lua or do vat </summary>
	public void ZombieDie() {
		for (int i = 0; i < pieceOfBigEyes.Length; i++) {
			pieceOfBigEyes [i].transform.parent = null;
			pieceOfBigEyes [i].SetActive (true);
			pieceOfBigEyes [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
		}
		canvasController.AddCoin(typeZombie);
		scriptPlayer.SoundDieZombie (typeZombie);
		Destroy (gameObject);
	}

	/// <summary> Player chết </summary>
	private void PlayerDie() {
		player.GetComponent<Animator>().SetTrigger("die");
		scriptPlayer.SetStateRun(StateRun.RunBackHigh);
		canvasController.PlayerDie ();
	}

}
