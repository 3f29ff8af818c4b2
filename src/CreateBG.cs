/*
 * Builds the level's scrolling ground at startup. It picks one of four background prefabs by
 * level, lays three copies end to end and keeps the rightmost copy for LoopBG.
 */
using Assets.Scripts.Select;
using UnityEngine;

public class CreateBG : MonoBehaviour
{

	public GameObject[] bgMaps;
	GameObject bgXMax;
	public GameObject bgFinal3,bgFinal4;
	
	void Awake ()
	{
		int index = SelectController.levelSelect % 4;

		float widthBrick = bgMaps [index].GetComponent <SpriteRenderer> ().bounds.size.x;
	
		float xPos = gameObject.transform.position.x;
		// With a sprite width of 10 and a start x of 0, copies land at x 0, 10 and 20; each is
		// placed at y 0 and parented here.
		for (int i = 0; i < 2; i++) {
			GameObject clone = Instantiate (bgMaps [index], new Vector2 (xPos, 0), Quaternion.identity);
			clone.transform.parent = gameObject.transform;
			xPos += widthBrick;
		}
		
		bgXMax = Instantiate (bgMaps [index], new Vector2 (xPos, 0), Quaternion.identity);
		bgXMax.transform.parent = gameObject.transform;
		
		BGFinal (index);
	}
	
	public GameObject GetMapXMax ()
	{
		return bgXMax;
	}
	
	public void BGFinal (int indexMap)
	{
		// Map indices 2 and 3 also get an extra background parented to the main camera, so it
		// moves with the view.
		if (indexMap == 2 || indexMap == 3) {
			GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
			GameObject goBG;
			if (indexMap == 2) {
				goBG = Instantiate (bgFinal3);
			} else {
				goBG = Instantiate (bgFinal4);
			}
			goBG.transform.parent = camera.transform;
		}
	}
}
