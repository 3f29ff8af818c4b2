/*
 * On spawn, gives the object a random rotation; the defaults vary only the Y angle, from 0 to 360
 * degrees.
 */
using UnityEngine;

public class CFX_Demo_RandomDir : MonoBehaviour {	
	public Vector3 min = Vector3.zero;
	public Vector3 max = new Vector3(0, 360, 0);
	
	void Awake () {
		this.transform.eulerAngles = new Vector3(Random.Range(min.x, max.x),
		                                         Random.Range(min.y, max.y),
		                                         Random.Range(min.z, max.z));
	}
}
