/*
 * Enemy that takes one of three tints when it spawns and starts its attack animation when the
 * player is just to its left. It breaks into flying pieces and pays coins when the player touches
 * it while attacking or airborne, or when a moving light, jar or bonus item touches it. The
 * trigger callbacks keep track of whether the player is overlapping it, and that flag decides
 * whether Attack kills the player. Touching the trigger tagged MainCamera removes it.
 */
using UnityEngine;

public class Soldier : MonoBehaviour {

	private SpriteRenderer 	spriteSoldier;
	private Transform		tranSoldier;
	private Animator		animSoldier;
	private AudioSource		audioSoldier;
	private ManagerMusic	managerMusic;
	private TypeZombie		typeZombie = TypeZombie.Soldier;
	public	GameObject[]	pieceSoldiers;
	private GameObject 		player;
	private Player 			scriptPlayer;
	/// <summary>
	/// Holds 0, 1 or 2, because Random.Range with int bounds excludes the upper bound.
	/// </summary>
	private byte			typeSoldier;
	private Color 			colorSoldier;
	private bool 			isExitColliderWithPlayer = true;
	private bool 			exitColliderRaycast;

	private CanvasController canvasController;

	void Awake () {
		typeSoldier = (byte)Random.Range (0, 3);
		// The colour is picked in Awake but applied in Start, once the SpriteRenderer has been
		// fetched.
		colorSoldier = GetColorSoldier(typeSoldier);
	}

	void Start () {
		canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
		player = GameObject.FindGameObjectWithTag ("Player");
		scriptPlayer = player.GetComponent<Player>();

		tranSoldier = this.gameObject.transform;

		spriteSoldier = this.gameObject.GetComponent<SpriteRenderer> ();
		spriteSoldier.color = colorSoldier;

		animSoldier = this.gameObject.GetComponent<Animator> ();
		audioSoldier = this.gameObject.GetComponent<AudioSource> ();
		managerMusic = new ManagerMusic();
	}

	void Update () {
		// The flag is cleared when Attack starts and set again once the player has left the ray,
		// so Attack starts once each time the player comes within reach.
		bool seePlayer = Physics2D.Raycast(tranSoldier.position, Vector2.left, 0.2f, 1 << LayerMask.NameToLayer("Player")).collider != null;
		if(seePlayer && exitColliderRaycast)
		{
			exitColliderRaycast = false;
			animSoldier.Play("Attack");
		}else if(!seePlayer){
			exitColliderRaycast = true;
		}
	}

	void OnTriggerStay2D(Collider2D coll){
		string tag = coll.gameObject.tag;

		if(tag == "Player"){
			// The player wins the contact in any attack state other than NULL, or while off the
			// ground; otherwise nothing happens here.
			if(scriptPlayer.GetStateAttack() != StateAttack.NULL || scriptPlayer.IsGround() == false){
				scriptPlayer.HitObject();

				ZombieDie();
			}
		}else if(tag == "light" || tag == "jar" || tag == "ItemBonus"){
			// Thrown objects only kill while they are moving, so one resting inside the trigger
			// does nothing.
			if(coll.gameObject.GetComponent<Rigidbody2D >().velocity != Vector2.zero){

				ZombieDie();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll ){
		string tag = coll.gameObject.tag;
		if(tag == "Player"){
			// Stays false while the player overlaps this trigger; OnTriggerExit2D sets it back.
			isExitColliderWithPlayer = false;
		}else if(tag  == "MainCamera"){
			GameObject.Destroy(this.gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D coll ){
		string tag = coll.gameObject.tag;

		if(tag == "Player"){
			isExitColliderWithPlayer = true;
		}
	}

	private void ZombieDie(){
		
		scriptPlayer.SetStateRun(StateRun.RunToWard);
		for(int i = 0; i < pieceSoldiers.Length; i ++){
			// Unparenting first keeps the pieces alive when this object is destroyed below.
			pieceSoldiers[i].transform.parent =null;
			pieceSoldiers[i].SetActive(true);
			// Tints the pieces to match the body.
			pieceSoldiers[i].GetComponent<SpriteRenderer>().color = colorSoldier;
			pieceSoldiers[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(5f,7f),Random.Range(4f,6f)),ForceMode2D.Impulse);
		}

		for(int i = 0; i < pieceSoldiers.Length; i ++){
			// As triggers, the pieces no longer collide physically and just fly off.
			pieceSoldiers[i].GetComponent<Collider2D>().isTrigger = true;
		}

		canvasController.AddCoin(typeZombie);
		scriptPlayer.SoundDieZombie(typeZombie);
		GameObject.Destroy(this.gameObject);
	}

	private void Attack(){
		
		if(managerMusic.GetSound() == true){
			audioSoldier.Play();
		}
		// Kills the player only if the player is still inside this trigger when Attack runs.
		if(isExitColliderWithPlayer == false){
			
			canvasController.PlayerDie();

			scriptPlayer.SetStateRun(StateRun.RunBackLow);
			player.GetComponent<Animator>().SetTrigger("die");
		}
	}
		

	/// <summary>
	/// Example: 0 gives (1, 0.309, 0.309), 1 gives (1, 0.867, 0.309), and 2, like any other value,
	/// falls through to white.
	/// </summary>
	public Color GetColorSoldier(byte typeSoldier){
		switch(typeSoldier){
			case 0: return new Color(1f, 0.309f, 0.309f, 1f);
			case 1: return new Color(1f, 0.867f, 0.309f, 1f);

		}
		return Color.white;
	}
}
