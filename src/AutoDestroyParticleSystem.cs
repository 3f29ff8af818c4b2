using UnityEngine;
 
/// <summary>
/// Desktroys a GameObject when attached ParticleSystem stop playing
/// </summary>
public class AutoDestroyParticleSystem : MonoBehaviour
{
    private ParticleSystem _particleSystem;
     
    public void Start ()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }
 
    // Update is called once per frame
    public void Update ()
    {  
        // This also destroys the object on the first frame if the system was never started.
        if (_particleSystem.isPlaying)
            return;
 
        GameObject.Destroy(this.gameObject);
    }
     
}
