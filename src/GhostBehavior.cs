/*
 * Runs a ghost that throws boomerangs at the player while the player is 1.5 to 8 units left of its
 * throw point. Update sets canAttack and passes it to the Animator; PreAttack and Attack, called
 * from outside, act only while it holds, and Attack reuses inactive boomerangs from its list
 * before creating new ones. Contact is checked every physics step through OnTriggerStay2D, and
 * ZombieDie scatters the pieces, destroys every boomerang the ghost made, adds coins and destroys
 * the ghost.
 */
using System.Collections.Generic;
using UnityEngine;

public class GhostBehavior : MonoBehaviour {
    

	private TypeGhost typeGhost;
	private Color colorGreenGhost;
	[SerializeField]private GameObject boomerangPrefab;
	[SerializeField]private Transform pointStartAttack;
	private readonly float SPEED_RUN_BACK_MAX = 420f;
	private readonly float SPEED_RUN_BACK_MIN = 320f;
	private readonly float SPEED_BALL = -150f;
	private Rigidbody2D rigidGhost;
	private Animator animGhost;
	private AudioSource audioGhost;
	private ManagerMusic managerMusic;
	private IList<GameObject> boomerangs;
	private GameObject player;
	private Player scriptPlayer;
	private Transform tranPlayer;
	private CanvasController canvasController;
	private bool canAttack;
    private TypeZombie typeZombie = TypeZombie.Ghost;
    public GameObject[] pieceOfGhost;

    // Use this for initialization
    void Start () {
		// Integer Random.Range excludes its upper bound, so this yields 0 or 1 with equal odds.
		typeGhost = (TypeGhost)Random.Range (0, 2);

		boomerangs = new List<GameObject> ();
		if (typeGhost == TypeGhost.Green) {
			// The same green is reused for new boomerangs and for the death pieces so they match
			// the ghost.
			colorGreenGhost = new Color (0f, 1f, 0.086f, 1f);
			gameObject.GetComponent<SpriteRenderer> ().color = colorGreenGhost;
		}
		rigidGhost = gameObject.GetComponent<Rigidbody2D> ();
		animGhost = gameObject.GetComponent<Animator> ();
		audioGhost = gameObject.GetComponent<AudioSource> ();
        managerMusic = new ManagerMusic ();

		player = GameObject.FindGameObjectWithTag ("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player> ();
        canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
    }
	
	// Update is called once per frame
	void Update () {
		float deltaDistance = pointStartAttack.position.x - tranPlayer.position.x;
		// e.g. throw point at 12 and player at 7 give 5, inside the range, so the ghost may
		// attack; a gap of 1 or 9 turns it off.
		if (deltaDistance < 8 && deltaDistance > 1.5f) {
			canAttack = true;
		} else {
			canAttack = false;
		}
		animGhost.SetBool ("canAttack", canAttack);
	}

	public void PreAttack(){
		if (canAttack && !audioGhost.isPlaying && managerMusic.GetSound()) {
			audioGhost.Play ();
		}
	}

	public void Attack(){
		if (canAttack) {
			bool isHave = false;
			// Reuses the first inactive boomerang; a new one is made only when every listed
			// boomerang is active, and each new one is added to the list.
			for (int i = 0; i < boomerangs.Count; i++) {
				if (!boomerangs [i].active) {
					isHave = true;
					boomerangs [i].SetActive (true);
					boomerangs [i].transform.position = pointStartAttack.position;
					// SPEED_BALL is negative, so the push goes left, toward the player, who is
					// left of the throw point whenever canAttack holds.
					boomerangs [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (SPEED_BALL, 0f));
					break;
				} 
			}
			if (!isHave) {
				GameObject bullet = Instantiate (boomerangPrefab, pointStartAttack.position, Quaternion.identity);
				if (typeGhost == TypeGhost.Green) {
					// Only newly made boomerangs are tinted; reused ones keep the color they were
					// given at creation.
					bullet.GetComponent<ParticleSystem> ().startColor = colorGreenGhost;
				}
				bullet.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (SPEED_BALL, 0f));
				boomerangs.Add (bullet);
			}
		}
	}

    void OnTriggerStay2D(Collider2D coll){
		string tagObject = coll.gameObject.tag;

		if (tagObject == "Player") {
			// Uses the player script cached in Start rather than one read from the collider.
			if (scriptPlayer.GetStateAttack () != StateAttack.NULL || !scriptPlayer.IsGround()) {
				scriptPlayer.HitObject ();
				scriptPlayer.SetStateRun (StateRun.RunToWard);
				ZombieDie ();
			} else {
				// A grounded, non-attacking player makes the ghost push itself right with a random
				// force of 320 to 420 on each physics step of overlap; rotation is frozen so the
				// push only slides it.
				rigidGhost.constraints = RigidbodyConstraints2D.FreezeRotation;
				rigidGhost.AddForce (new Vector2 (Random.Range (SPEED_RUN_BACK_MIN, SPEED_RUN_BACK_MAX), 0f));
			}
        } else if (tagObject == "light" || tagObject == "jar") {
            if (coll.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
                ZombieDie();
            }
        } else if (tagObject == "ItemBonus") {
            if (coll.gameObject.GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
                ZombieDie();
            }
        }
    }

    public void ZombieDie(){
		animGhost.SetTrigger ("die");
        for (int i = 0; i < pieceOfGhost.Length; i++)
        {
            pieceOfGhost[i].transform.parent = null;
            pieceOfGhost[i].SetActive(true);
			if (typeGhost == TypeGhost.Green) {
				pieceOfGhost [i].GetComponent<SpriteRenderer> ().color = colorGreenGhost;
			}
			// Each piece gets an impulse of 1 to 5 right and 5 to 9 up.
			pieceOfGhost[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range (1f, 5f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
        }
        // Destroys every boomerang in the list, whether in flight or waiting to be reused.
        for (int i = 0; i < boomerangs.Count; i++) {
			Destroy (boomerangs [i]);
        }

        canvasController.AddCoin(typeZombie);
        scriptPlayer.SoundDieZombie(typeZombie);
        Destroy(gameObject);
    }
}
