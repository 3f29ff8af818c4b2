/*
 * Repeatedly shakes this object and the soldier. A coroutine alternates 1 second of shaking with
 * 2.5 seconds of rest. Each frame, Update either jitters both objects or puts them back at the
 * positions saved in Start.
 */
using UnityEngine;
using System.Collections;

public class Earthquake : MonoBehaviour {

	bool isEarthquake = false;
	float time;	
	public GameObject soldier;
		
	Vector2 posSoldier;
	Vector2 posEarthquake;

	readonly float TIME_EARTHQUAKE = 1.0f;
	readonly float TIME_NOT_EARTHQUAKE = 2.5f;



	void Start () {

        posSoldier = soldier.transform.localPosition;
        posEarthquake = gameObject.transform.localPosition;
        StartCoroutine(Shake());
	}

	public float shakeAmount = 4;

	/// <summary>
	/// Each run flips the flag and waits for the length of the new phase, then starts a fresh run.
	/// Starting from false, the pattern is shake 1 s, rest 2.5 s, shake 1 s, and so on.
	/// </summary>
	IEnumerator Shake(){
		if (isEarthquake) {
			time = TIME_NOT_EARTHQUAKE;
			isEarthquake = false;
		}

		else {
			time = TIME_EARTHQUAKE;
			isEarthquake = true;
        }

		yield return new WaitForSeconds(time);
		StartCoroutine (Shake ());
	}

	void Update()
	{
        if (isEarthquake)
        {
            // The offsets add up frame after frame, so the soldier drifts in small random steps
            // until the rest phase resets it.
            soldier.transform.localPosition += Random.insideUnitSphere * 0.01f;
            // This replaces the position rather than adding to it, so the object jumps to a random
            // point within shakeAmount of its parent's origin.
            gameObject.transform.localPosition = Random.insideUnitSphere * shakeAmount;
			
        }
        else {
            soldier.transform.localPosition = posSoldier;
            gameObject.transform.localPosition = posEarthquake;
		}

    }
    
}
