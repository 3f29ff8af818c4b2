/*
 * A jar that an attacking player knocks away. Contact turns on gravity and spinning, and Update
 * then rotates the jar 5 degrees each frame.
 */
using UnityEngine;

public class Jar : MonoBehaviour
{
    private Transform trans;
    private bool canRotate;
    void Start()
    {
        trans = gameObject.transform;
    }
    void Update()
    {
        if(canRotate == true)
        {
            trans.Rotate(new Vector3(0f, 0f, 5f));
        }
    }
    void OnTriggerStay2D(Collider2D coll)
    {
        Player player = coll.gameObject.GetComponent<Player>();
        if(coll.gameObject.tag == "Player" && player.GetStateAttack() != StateAttack.NULL)
        {
            coll.gameObject.GetComponent<Player>().HitObject();
            canRotate = true;
            Rigidbody2D rigJar = gameObject.GetComponent<Rigidbody2D>();
            // OnTriggerStay2D fires on every physics step of the overlap, so the impulse is added
            // only while the jar is at rest. Without this check, the impulses would stack.
            if(rigJar.velocity == Vector2.zero)
            {
                rigJar.AddForce(new Vector2(6f,5f), ForceMode2D.Impulse);
            }
            rigJar.gravityScale = 1f;
        }
    }
}
