/*
 * Counts main-camera entries; every second one calls LoopGround on the LoopMapForBoss three
 * parents up and resets the count.
 */
using UnityEngine;

public class GroundMidBoss : MonoBehaviour {

    //CountTouchCamera
    private int countTouchCamera;
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "MainCamera")
        {
            countTouchCamera++;
            if (countTouchCamera == 2)
            {
                gameObject.transform.parent.parent.parent.GetComponent<LoopMapForBoss>().LoopGround(gameObject);
                countTouchCamera = 0;
            }
        }
    }
}
