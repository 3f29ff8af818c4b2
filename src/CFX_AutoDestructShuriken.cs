/*
 * Watches this object's particle system and, once it and its children have finished, either
 * deactivates or destroys the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		// Each enable starts a fresh check; deactivating stops it, so reactivating restarts it.
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		while(ps != null) {
			yield return new WaitForSeconds(0.5f);
			// Checked every half second, so removal can lag up to 0.5 s.
			if(!ps.IsAlive(true)) {
				if (OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(this.gameObject);
				break;
			}
		}
	}
}
