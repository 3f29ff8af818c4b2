/*
 * Recycles ground pieces: when a Brick enters this trigger, it is moved just past the rightmost
 * piece, overlapping it by 0.2 units, and becomes the new rightmost piece.
 */
using Assets.Scripts.Select;
using UnityEngine;

public class LoopBG : MonoBehaviour
{
		float widthBrick;
		public CreateBG createBG;
		GameObject mapXMax;
		int countBrickToLoop = 0;
		private readonly int BRICK_VER = 1;
	
		void Start ()
		{
				mapXMax = createBG.GetMapXMax ();	
				widthBrick = mapXMax.GetComponent <SpriteRenderer> ().bounds.size.x;
		}
	
		private void OnTriggerEnter2D (Collider2D coll)
		{
				if (coll.gameObject.tag == "Brick") {
						coll.gameObject.transform.position = new Vector2 (mapXMax.transform.position.x + widthBrick - 0.2f, coll.gameObject.transform.position.y);
						countBrickToLoop++;
						// BRICK_VER is 1, so every moved brick becomes the next anchor.
						if (countBrickToLoop == BRICK_VER) {
								countBrickToLoop = 0;
								mapXMax = coll.gameObject;
						}
						// On maps with index 3, each new anchor's tree children get random scales,
						// so repeated pieces look different.
						if (SelectController.levelSelect % 4 == 3) {
								mapXMax.transform.FindChild ("tree").localScale = new Vector2 (Random.Range (0.8f, 1.2f), Random.Range (1.18f, 1.3f));
								mapXMax.transform.FindChild ("tree2").localScale = new Vector2 (Random.Range (0.8f, 1.2f), Random.Range (1.05f, 1.1f));
						}
				}
		}
}
