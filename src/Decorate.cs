/*
 * Gives the object a random sprite from decorates on Awake.
 */
using UnityEngine;

public class Decorate : MonoBehaviour {

    public Sprite[] decorates;
    void Awake()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = decorates[Random.Range(0,decorates.Length)];
    }
    
}
