/*
 * BreakDoor swaps in the broken sprite and activates each piece with a random velocity. The
 * integer Random.Range gives whole values from 2 to 6 on each axis.
 */
using UnityEngine;

public class Door1Break : MonoBehaviour {

    public Sprite doorBreak;
    public GameObject[] pieces;

    public void BreakDoor()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = doorBreak;
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].gameObject.SetActive(true);
            pieces[i].gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(2, 7), Random.Range(2, 7));
        }
    }
}
