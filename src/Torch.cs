/*
 * Tilts the torch 30 degrees around z each time the player enters: counterclockwise when the torch
 * is left of the player, clockwise otherwise.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (gameObject.transform.position.x < coll.gameObject.transform.position.x)
            {
                transform.Rotate(new Vector3(0, 0, 30));
            }else
            {
                transform.Rotate(new Vector3(0, 0, -30));
            }
        }
    }
}
