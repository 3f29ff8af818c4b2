/*
 * When a door piece hits this object, spawns a ground-touch particle effect at the piece. Half a
 * second later it makes the piece kinematic and turns off its polygon collider, so the piece stops
 * moving and stops colliding.
 */
using UnityEngine;
using System.Collections;

public class TriggerOfPiece : MonoBehaviour {
	public ParticleSystem TouchTheGroundEffect;
	void OnCollisionEnter2D(Collision2D coll) {
		if (coll.gameObject.tag == "Piece Door") {
			StartCoroutine(PieceAfterInteract(coll.gameObject));
			// The effect takes this object's rotation and the piece's position.
			Instantiate(TouchTheGroundEffect, coll.transform.position, transform.rotation);
		}
	}

	private IEnumerator PieceAfterInteract(GameObject piece) {
		yield return new WaitForSeconds(0.5f);
		piece.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
		piece.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
	}
}
