/*
 * A hanging light that drops when the player hits it. Gravity is switched on and the light is
 * knocked away from the player. Half a second after it lands on Ground, it becomes a trigger and
 * falls through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HangingLight : MonoBehaviour {

    private Rigidbody2D rigHangingLight;
	// Use this for initialization
	void Start () {
        rigHangingLight = gameObject.GetComponent<Rigidbody2D>();
	}
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<Player>().HitObject();
            rigHangingLight.gravityScale = 1f;
            // A light left of the player is pushed left and up; otherwise it is pushed right and
            // up.
            if (gameObject.transform.position.x < coll.gameObject.transform.position.x)
            {
                rigHangingLight.AddForce(new Vector2(-2f, 5f), ForceMode2D.Impulse);
            }
            else
            {
                rigHangingLight.AddForce(new Vector2(2f, 5f), ForceMode2D.Impulse);
            }
        }
        else if(coll.gameObject.tag == "Ground"){
            StartCoroutine(Falling());
        }
    }

    IEnumerator Falling()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<Collider2D>().isTrigger = true;
    }
}
