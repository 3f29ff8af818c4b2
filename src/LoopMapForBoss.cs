/*
 * Builds the boss segment: clones the boss and lays one ground strip of start, mids and an end
 * piece. LoopGround then extends the strip one mid width at a time, by moving a given piece onto
 * the front. Each extension is added to the static ManagerLoopMap.offsizeOfMapLoopBoss so later
 * segments can be shifted by the same amount. Extension stops once the boss object is gone.
 */
using UnityEngine;

public class LoopMapForBoss : MonoBehaviour {
    public GameObject prefBoss;
    public Transform pointSpawnBoss;
    private GameObject boss;
    public GameObject prefGroundStart;
    public GameObject prefGroundMid;
    public GameObject prefGroundEndToSpawnNext;
    public Transform pointSpawnGroundStart;
    public int numbGroundMid;
    public Transform tranGround;
    private float widthGroundMid;
    private float widthGroundEnd;
    private float posXGround;
    private float posYGround;
    private GameObject groundEnd;

    void Start() {
        boss = Instantiate(prefBoss, pointSpawnBoss.position, Quaternion.identity);
        // The widths must be set before SpawnGround, which uses them. They carry the same 0.015
        // overlap as LoopMap's ground.
        widthGroundMid = prefGroundMid.GetComponent<SpriteRenderer>().bounds.size.x - 0.015f;
        widthGroundEnd = prefGroundEndToSpawnNext.GetComponent<SpriteRenderer>().bounds.size.x - 0.015f;
        posYGround = pointSpawnGroundStart.position.y;
        SpawnGround();
    }

    void SpawnGround() {
        if (prefGroundStart == null) {
            return;
        }
        GameObject groundStart = Instantiate(prefGroundStart, pointSpawnGroundStart.position, Quaternion.identity);
        groundStart.transform.parent = pointSpawnGroundStart;
        float sizeGroundStartX = prefGroundStart.GetComponent<SpriteRenderer>().bounds.size.x;
        // After the loop, posXGround holds the centre of the next mid slot, which LoopGround fills
        // next.
        posXGround = pointSpawnGroundStart.position.x + sizeGroundStartX / 2 + widthGroundMid  / 2 - 0.015f;
        for (int j = 0; j < numbGroundMid; j++) {
            GameObject groundMid = Instantiate(prefGroundMid, new Vector2(posXGround, posYGround), Quaternion.identity);
            groundMid.transform.parent = pointSpawnGroundStart;
            posXGround += widthGroundMid;
        }
        float posXGroundEnd = posXGround - widthGroundMid / 2 + widthGroundEnd / 2;
        groundEnd = Instantiate(prefGroundEndToSpawnNext, new Vector2(posXGroundEnd, posYGround),
            Quaternion.identity);
        groundEnd.transform.parent = pointSpawnGroundStart;
        // Resets the shared offset each time a boss segment is built, so shifts from an earlier
        // run are not carried over.
        ManagerLoopMap.offsizeOfMapLoopBoss = 0;
    }

    public void LoopGround(GameObject groundLoop) {
        // A destroyed boss compares equal to null in Unity, so the ground stops growing after the
        // boss is destroyed.
        if (boss != null) {
            groundLoop.transform.position = new Vector2(posXGround, posYGround);
            posXGround += widthGroundMid;
            ManagerLoopMap.offsizeOfMapLoopBoss += widthGroundMid;
            // The end piece is re-centred past the newly placed mid, using the same half-width
            // step as SpawnGround.
            groundEnd.transform.position = new Vector2(posXGround - widthGroundMid / 2 + widthGroundEnd / 2, posYGround);
            tranGround.position = new Vector2(tranGround.position.x + widthGroundMid, tranGround.position.y);
        }
    }

    // Xóa prefabs khi thoát khỏi level
    public void DeleteAllChild() {
        int numb = transform.childCount;
        // Child 0 is not destroyed in the loop; it goes with the Destroy of this object.
        for (int i = numb - 1; i > 0; i--) {
            Destroy(transform.GetChild(i).gameObject);
        }
        Destroy(gameObject);
    }
}
