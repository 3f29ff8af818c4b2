/*
 * A map end that also catches the player. Falling in sends the player back to checkPoint, reports
 * the death to the canvas and re-enables the player a second later. The first camera entry
 * requests the next map, as in EndMap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndMapLoopController : MonoBehaviour {

    //CheckTouchCamera
    private bool isTouchedCamera;

    //Loop Map
    private ManagerLoopMap managerLoopMap;

    //CheckPoint
    public GameObject checkPoint;

    private CanvasController canvasController;

    // Use this for initialization
    void Start()
    {
        canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
        managerLoopMap = GameObject.FindGameObjectWithTag("ManagerLoopMap").GetComponent<ManagerLoopMap>();
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        string tag = coll.gameObject.tag;
        if (tag == "Player")
        {
            // Revival runs before canvasController.PlayerDie, so its life check sees the count
            // from before this death is reported.
            coll.gameObject.GetComponent<Player>().Revival(checkPoint.transform.position);
            canvasController.PlayerDie();
            StartCoroutine(RevivalAppear(coll.gameObject));

        }
        if (tag == "MainCamera" && isTouchedCamera == false)
        {
            isTouchedCamera = true;
            managerLoopMap.InstantiateMap();
        }
    }

    /// <summary>
    /// Started on this component rather than on the player, so it keeps running while Revival has
    /// the player deactivated.
    /// </summary>
    IEnumerator RevivalAppear(GameObject player)
    {
        yield return new WaitForSeconds(1f);
        player.SetActive(true);
    }
}
