/*
 * Deactivates its own GameObject on the first frame its ParticleSystem is no longer playing.
 */
using UnityEngine;

public class AutoDisableParticleSystem : MonoBehaviour {
	
	ParticleSystem _particleSystem;

	public void Start () {
		_particleSystem = GetComponent<ParticleSystem>();
	}
	
	
	public void Update () {
		if (_particleSystem.isPlaying) return;
		gameObject.SetActive (false);
	}
}
