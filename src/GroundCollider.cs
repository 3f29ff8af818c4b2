/*
 * When the camera leaves a ground trigger, compares the camera's first BoxCollider2D x (offset
 * plus position) with the ground's right edge. If the camera point is past that edge, the parent's
 * LoopMap clears its children. For example, ground at x 5 with size 10 ends at 10, so a camera
 * point of 11 deletes.
 */
using UnityEngine;

public class GroundCollider : MonoBehaviour {

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "MainCamera")
        {
            float posXLeftCamera = coll.gameObject.GetComponents<BoxCollider2D>()[0].offset.x+ coll.gameObject.transform.position.x;
            BoxCollider2D boxCollider2DGround = gameObject.GetComponent<BoxCollider2D>();
            Transform tranGround = gameObject.transform;
            float posXRightGround = boxCollider2DGround.offset.x + boxCollider2DGround.size.x / 2 + tranGround.position.x;
            if (posXLeftCamera > posXRightGround)
            {
                GameObject map = gameObject.transform.parent.gameObject;
                map.GetComponent<LoopMap>().DeleteAllChild();
            }
        }
    }
}
