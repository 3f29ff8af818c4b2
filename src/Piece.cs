using UnityEngine;

public class Piece : MonoBehaviour
{
    /// <summary>
    /// The effect is assigned in the inspector and not used by this script.
    /// </summary>
    public ParticleSystem touchTheGroundEffect;
    // Use this for initialization
    void Start()
    {

    }
}
