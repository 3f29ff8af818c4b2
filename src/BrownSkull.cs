/*
 * Kills the player after they step into this skull's trigger. OnTriggerEnter2D starts the attack
 * animation and stores the player, which EmitFire needs. With the one-time mode set in Start, it
 * then removes its own box collider so it triggers only once.
 */
using UnityEngine;

public class BrownSkull : MonoBehaviour {

	private TypeEmitBrownSkull typeEmit;
	private Animator animBrownSkull;
	private GameObject player;
	private Player scriptPlayer;
	private CanvasController canvasController;

	void Start () {
		typeEmit = TypeEmitBrownSkull.OneTime;
		animBrownSkull = gameObject.GetComponent<Animator>();
		canvasController = GameObject.FindGameObjectWithTag ("Canvas").GetComponent<CanvasController>();
	}

	void OnTriggerEnter2D (Collider2D coll) {
		string tag = coll.gameObject.tag;
		if (tag == "Player") {
			
			Debug.Log("Emint fire");
			animBrownSkull.SetTrigger ("attack");
			player = coll.gameObject;
			scriptPlayer = player.gameObject.GetComponent<Player>();
			
			if (typeEmit == TypeEmitBrownSkull.OneTime) {
				Destroy(GetComponent<BoxCollider2D> ());
			}
		}
	}

	private void EmitFire () {
		int stateAttack = scriptPlayer.GetStateAttack();
		// Attack states 3 and 4, and no attack, knock the player back low; any other state knocks
		// them back high.
		if (stateAttack == 3 || stateAttack == 4 || stateAttack == StateAttack.NULL) {
			scriptPlayer.SetStateRun(StateRun.RunBackLow);
		} else {
			scriptPlayer.SetStateRun(StateRun.RunBackHigh);
		}
		player.gameObject.GetComponent<Animator>().SetTrigger("die");
		ParticleSystem effect = gameObject.GetComponentInChildren <ParticleSystem> ();
		effect.Play ();
		canvasController.PlayerDie ();
	}
}
