/*
 * Plain data holder for a vertex: an angle, an integer location, a position and an endpoint flag.
 */
using UnityEngine;

public class verts {
	public float angle { get; set; }
	public int location { get; set; }
	public Vector3 pos { get; set; }
	public bool endpoint { get; set; }
}
