using UnityEngine;
 
public class rotate : MonoBehaviour 
{
 
	void Start () 
	{
		
		
	}
 
// Update is called once per frame
	void Update () 
	{
		// The angles are copied and reassigned because a property's Vector3 cannot be edited in
		// place.
		Vector3 angles = transform.localEulerAngles;
		// Two degrees per frame, so the speed follows the frame rate.
		angles.z += 2f;
		transform.localEulerAngles = angles;
	}
}
