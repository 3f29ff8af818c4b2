/*
 * Drives one flying enemy whose inspector-chosen kind sets its trigger distance, movement and
 * shots. Update latches shoot once the player comes close enough, then moves the enemy each frame
 * according to its kind. Attack fires only after that latch, reusing inactive shots from
 * ballAttacks before spawning new ones. Touching the player or a moving thrown object ends in Die,
 * which pays coins and scatters the pieces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatBehavior : MonoBehaviour {

	private CanvasController canvasController;
	/// <summary> Loai doi va kieu zombie </summary>
	[SerializeField]
	private TypeBat typeBat;
	private TypeZombie typeZombie;
	/// <summary> Viên đạn điểm bắn </summary>
	[SerializeField]
	private GameObject		ballAttackPrefab;
	[SerializeField]
	private Transform		pointStartAttack;
	/// <summary> Doi tuong va Script nhan vat </summary>
	private GameObject player;
	private Transform tranPlayer;
	private Player scriptPlayer;
	/// <summary> Toc do vien dan </summary>
	private readonly float SPEED_BALL = -150f;
	private Vector3 pointMoveTo;
	private Rigidbody2D rigidBat;
	private Transform transformBat;
	private AudioSource audioBat;
	private ManagerMusic managerMusic;
	private IList<GameObject> ballAttacks;
	/// <summary>
	/// Shot counter. Start sets it to 2, so a yellow bat fires on its first Attack call and then on
	/// every third call, because firing resets it to 0.
	/// </summary>
	private byte flapping3nd;
	/// <summary>
	/// Both flags latch: once set they are never cleared, so movement keeps running even if the
	/// player moves away.
	/// </summary>
	private bool canFlyToTop, shoot;
	public GameObject[] pieces;
	[SerializeField]
	private GameObject brownSkull;
	[SerializeField]
	private GameObject[] bonus;

	void Start () {
		ballAttacks = new List<GameObject> ();
		transformBat = gameObject.transform;
		rigidBat = gameObject.GetComponent<Rigidbody2D>();
		audioBat = gameObject.GetComponent<AudioSource>();
		managerMusic = new ManagerMusic();
		// Yellow bats climb to this point, at their start x and y = 5, and are then deactivated.
		pointMoveTo = new Vector3(transformBat.position.x, 5f, transformBat.position.z);
		player = GameObject.FindGameObjectWithTag("Player");
		tranPlayer = player.transform;
		scriptPlayer = player.GetComponent<Player>();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
		typeZombie = TypeZombie.Bat;
		flapping3nd = 2;
	}

	void Update () {
		float distanceShoot = 0;
		switch (typeBat) {
		case TypeBat.BatBlue:
			distanceShoot = 6f;
			break;
		case TypeBat.BatRed:
			distanceShoot = 6.5f;
			break;
		case TypeBat.BatYellow:
			distanceShoot = 8f;
			break;
		case TypeBat.Eagle:
			distanceShoot = 8f;
			break;
		}
		// Example: a yellow bat (8) at x = 20 starts acting once the player passes x = 12.
		if (transformBat.position.x < tranPlayer.position.x + distanceShoot) {
			shoot = true;
			if (managerMusic.GetSound()) {
				if (!audioBat.isPlaying) {
					audioBat.Play();
				}
			} else {
				audioBat.Stop();
			}
		}
		if (shoot) {
			switch (typeBat) {

			case TypeBat.BatYellow:
				// A 2-unit ray to the left on the Player layer. A hit latches canFlyToTop, so the
				// climb continues after the player leaves the ray.
				RaycastHit2D hitPlayer = Physics2D.Raycast (pointStartAttack.position, Vector2.left, 2f, 1 << LayerMask.NameToLayer ("Player"));
				if (hitPlayer.collider != null) {
					canFlyToTop = true;
				}
				if (canFlyToTop) {
					if (transformBat.position != pointMoveTo) {
						transformBat.position = Vector3.MoveTowards (transformBat.position, pointMoveTo, 1f * Time.deltaTime);
					} else {
						gameObject.SetActive (false);
					}
				}
				break;

			case TypeBat.BatBlue:
				
				Vector3 pointMoveDown = new Vector3(tranPlayer.position.x + 0.5f, tranPlayer.position.y + 0.6f, tranPlayer.position.z);
				Vector3 pointMoveUp = new Vector3(tranPlayer.position.x - 10f, tranPlayer.position.y + 10f, tranPlayer.position.z);
				// Dives at 3 units per second toward a point just above and right of the player,
				// then climbs toward a point 10 left and 10 up of the player. Both targets follow
				// the player each frame.
				if (pointMoveDown.x < transformBat.position.x) {
					transformBat.position = Vector3.MoveTowards (transformBat.position, pointMoveDown, 3f * Time.deltaTime);
				} else if (transformBat.position != pointMoveUp) {
					transformBat.position = Vector3.MoveTowards(transformBat.position, pointMoveUp, 3f * Time.deltaTime);
				} else {
					Destroy (gameObject);
				}
				break;

			case TypeBat.Eagle:
				rigidBat.velocity = new Vector2(-1f, Random.Range(-0.2f, 0.2f));
				if (transformBat.position.x - tranPlayer.position.x < 1.5f) {
					// Within 1.5 units in x, the skull is detached and made dynamic so it falls
					// under physics.
					brownSkull.transform.parent = null;
					brownSkull.GetComponent<Rigidbody2D>().isKinematic = false;
				}
				break;

			case TypeBat.BatRed:
				rigidBat.velocity = new Vector2(-1f, Random.Range(-0.2f, 0.2f));
				break;
			}
		}
	}

	public void Attack () {
		if (shoot) {
			if (typeBat == TypeBat.BatYellow) {
				flapping3nd++;
			} else if (typeBat == TypeBat.BatRed || typeBat == TypeBat.BatBlue) {
				flapping3nd = 3;
			}
			if (flapping3nd == 3) {
				if (pointStartAttack.position.x > tranPlayer.position.x) {
					flapping3nd = 0;
					bool isFindBall = false;
					for (int i = 0; i < ballAttacks.Count; i++) {
						if (!ballAttacks [i].active) {
							isFindBall = true;
							ballAttacks [i].SetActive (true);
							ballAttacks [i].transform.position = pointStartAttack.position;
							Shoot (ballAttacks [i].GetComponent<Rigidbody2D> (), typeBat);
							break;
						}
					}
					if (!isFindBall) {
						GameObject ballAttack = Instantiate (ballAttackPrefab, pointStartAttack.position, Quaternion.identity);
						if (typeBat == TypeBat.BatRed) {
							// New red and yellow shots are tinted, while blue keeps the prefab
							// colour. Reused shots keep the tint they were created with.
							ballAttack.GetComponent<ParticleSystem>().startColor = new Color(1f, 0f, 0f, 147f / 255f);
						} else if (typeBat == TypeBat.BatYellow) {
							ballAttack.GetComponent<ParticleSystem>().startColor = new Color(1f, 237f / 255f, 0f, 147f / 255f);
						}
						Shoot (ballAttack.GetComponent<Rigidbody2D> (), typeBat);
						ballAttacks.Add(ballAttack);
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Player") {
			scriptPlayer.HitObject ();
			if (typeBat == TypeBat.Eagle) {
				CreateBonus ();
			}
			for (int i = 0; i < ballAttacks.Count; i++) {
				Destroy (ballAttacks [i]);
			}
			Die (scriptPlayer);
		} else if (tag == "light" || tag == "ItemBonus" || tag == "jar") {
			if (coll.gameObject.GetComponent<Rigidbody2D> ().velocity != Vector2.zero) {
				Die (scriptPlayer);			
			}
		} else if (tag == "MainCamera") {
			for (int i = 0; i < ballAttacks.Count; i++) {
				Destroy (ballAttacks [i]);
			}
			Destroy (gameObject);
		}
	}

	public void Shoot (Rigidbody2D rigidBall, TypeBat typeBat) {
		// Yellow shots are pushed left and red and blue shots straight down, each with a force of
		// 150. An eagle's shot gets no force.
		if (typeBat == TypeBat.BatYellow) {
			rigidBall.AddForce (new Vector2 (SPEED_BALL, 0));
		} else if (typeBat == TypeBat.BatRed || typeBat == TypeBat.BatBlue) {
			rigidBall.AddForce (new Vector2 (0, SPEED_BALL));
		}
	}

	private void Die (Player scriptPlayer) {
		canvasController.AddCoin(typeZombie);
		for (int i = 0; i < pieces.Length; i++) {
			pieces [i].transform.parent = null;
			pieces [i].SetActive (true);
			// Pieces are detached before the enemy is destroyed, then thrown with an impulse of 0
			// to 4 right and 5 to 9 up.
			pieces [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 4f), Random.Range (5f, 9f)), ForceMode2D.Impulse);
		}
		scriptPlayer.SoundDieZombie (typeZombie);
		Destroy (gameObject);
	}

	/// <summary> Tao item bonus </summary>
	private void CreateBonus() {
		// Integer Random.Range excludes the top value, giving 0, 1 or 2, so bonus needs at least
		// three entries.
		int typeBonus = Random.Range(0, 3);
		Instantiate (bonus [typeBonus], gameObject.transform.position + new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
	}
}
