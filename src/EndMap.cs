/*
 * When the main camera first enters this trigger, it asks the scene's ManagerLoopMap to build the
 * next map. isTouchedCamera limits this to one request per instance.
 */
using UnityEngine;

public class EndMap : MonoBehaviour {

    //CheckTouchCamera
    private bool isTouchedCamera;

    //Loop Map
    private ManagerLoopMap managerLoopMap;

   
    // Use this for initialization
    void Start () {
        managerLoopMap = GameObject.FindGameObjectWithTag("ManagerLoopMap").GetComponent<ManagerLoopMap>();
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        string tag = coll.gameObject.tag;
        if (tag == "MainCamera" && isTouchedCamera == false)
        {
            isTouchedCamera = true;
            managerLoopMap.InstantiateMap();
        }
    }
}
