/*
 * Ground enemy that walks back and forth once the player comes within range, turning back at
 * ledges, walls and traps, and toward a player behind it. It breaks into pieces and pays coins
 * when the player touches it while attacking or airborne, or when a moving thrown object touches
 * it. Plain contact with the player kills the player instead. The trigger tagged MainCamera
 * removes it.
 */
using UnityEngine;

public class SpiderBehavior : MonoBehaviour {

	private TypeAttack 		typeAttack;
	private TypeZombie		typeZombie = TypeZombie.Spider;

	private Transform 		tranSpider;
	private Rigidbody2D 	rigidSpider;
	public GameObject[]		pieceOfSider;

	private CanvasController canvasController;

	private GameObject 		player;
	private Transform		tranPlayer;
	private Player			scriptPlayer;

	public 	Transform 		tranCheckGround;

	private RaycastHit2D 	hitGroundDown;
	private RaycastHit2D 	hitGroundLeft;
	private RaycastHit2D 	hitGroundRight;
	private RaycastHit2D 	hitPlayerLeft;

	/// <summary>
	/// Its sign sets the walking direction; ChangeDirection flips it together with the sprite's x
	/// scale.
	/// </summary>
	private	float			velocityGo = -0.3f;

	void Start(){
		typeAttack = TypeAttack.RightLeft;
		tranSpider 	= this.gameObject.transform;
		rigidSpider = this.gameObject.GetComponent<Rigidbody2D>();

		canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();

		player 			= GameObject.FindGameObjectWithTag("Player");
		tranPlayer 		= player.transform;
		scriptPlayer 	= player.GetComponent<Player>();
	}

	void Update(){
		// Only RightLeft moves the spider, and Start sets that mode.
		switch(typeAttack){
		case TypeAttack.RightLeft:
			// Acts only while spider.x - player.x < 6. With the spider at 10 and the player at 5
			// the result is -1, so it walks; with the player at 3 it is 1, and nothing in this
			// block runs.
			if(tranSpider.position.x - tranPlayer.position.x - 6 < 0){
				rigidSpider.velocity = new Vector2(velocityGo, 0);

				hitGroundDown = Physics2D.Raycast(tranCheckGround.position, Vector2.down,0.35f, 1 << LayerMask.NameToLayer("Ground"));
				// Always cast to the left, whatever the walking direction, so it can see a player
				// behind while walking right.
				hitPlayerLeft = Physics2D.Raycast(tranCheckGround.position, Vector2.left, 0.35f, 1 << LayerMask.NameToLayer("Player"));
				hitGroundLeft = Physics2D.Raycast(tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.15f, 1 << LayerMask.NameToLayer("Ground"));
				// This ray looks the way it walks too, for the Trap layer within 0.45 units.
				hitGroundRight = Physics2D.Raycast(tranCheckGround.position, velocityGo < 0 ? Vector2.left : Vector2.right, 0.45f, 1 << LayerMask.NameToLayer("Trap"));

				// Walking right with the player behind on the left, it turns to face the player.
				if(hitPlayerLeft.collider != null && velocityGo > 0){
					ChangeDirection();
				}

				// && binds before ||: turn when there is no ground below and no player to the
				// left, or when a wall within 0.15 units or a trap within 0.45 units lies ahead.
				if(hitGroundDown.collider == null && hitPlayerLeft.collider == null || (hitGroundLeft.collider != null || hitGroundRight.collider != null)){
					ChangeDirection();
				}
			}
			break;
		case TypeAttack.UpDown:
			break;
		}
	}

	private void ChangeDirection(){
		tranSpider.localScale  =  new Vector2(-tranSpider.localScale.x, tranSpider.localScale.y);
		velocityGo *= -1;
	}

	void OnTriggerEnter2D(Collider2D coll){
		string tag = coll.gameObject.tag;

		switch(tag){
			case "MainCamera":
				GameObject.Destroy(this.gameObject);
				break;
			case "Player":
				// Unlike Soldier, this check runs once on entry, and losing it kills the player at
				// once.
				if(scriptPlayer.GetStateAttack() != StateAttack.NULL || scriptPlayer.IsGround() == false){
					scriptPlayer.HitObject();
					scriptPlayer.SetStateRun(StateRun.RunToWard);

					ZombieDie();
				}else{
					PlayerDie();
				}
				break;
			case "jar":
			case "ItemBonus":
			case "light":
				if(coll.gameObject.GetComponent<Rigidbody2D >().velocity != Vector2.zero){
					ZombieDie();
				}
				break;
			default: break;
		}
	}

	public void ZombieDie(){
		canvasController.AddCoin(typeZombie);
		for(int i = 0; i < pieceOfSider.Length; i ++){
			// Unparenting lets the pieces outlive the Destroy below.
			pieceOfSider[i].transform.parent = null;
			pieceOfSider[i].SetActive(true);
			// Pushes each piece up and to the right with a random impulse, x from 0 to 4 and y
			// from 5 to 9.
			pieceOfSider[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(0f,4f),Random.Range(5f,9f)),ForceMode2D.Impulse);
		}
		GameObject.Destroy(this.gameObject);
	}

	private void PlayerDie(){
		player.GetComponent<Animator>().SetTrigger("die");
		scriptPlayer.SetStateRun(StateRun.RunBackLow);
		canvasController.PlayerDie();
	}
}
