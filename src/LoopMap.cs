/*
 * Builds one level segment when it starts, by cloning inspector prefabs at inspector spawn points
 * and parenting each clone under its point, so the pieces live and die with the segment. Ground
 * and the looping one-way platforms are assembled left to right from start, mid and end sprites,
 * placed by sprite width so neighbours overlap slightly. Coins are laid out in two rows per point.
 * Every other spawner places one clone per point. DeleteAllChild tears the segment down.
 */
using UnityEngine;

public class LoopMap : MonoBehaviour {
	public GameObject prefCoin;
	public Transform[] pointSpawnCoin;
	/// <summary>
	/// Filled from the coin sprite's bounds in SpawnCoin, before SpawnCoinForAPoint reads it.
	/// </summary>
	private Vector2 sizeOfCoin;
	public GameObject prefDecorate;
	public Transform[] pointSpawnDecorate;
	public GameObject prefTorch;
	public Transform[] pointSpawnTorch;
	public GameObject prefHangingLight;
	public Transform[] pointSpawnHanginLight;
	public GameObject prefSword;
	public Transform[] pointSpawnSword;
	public GameObject[] prefZombie;
	public Transform[] pointSpawnZombie;
	public GameObject prefGroundStart;
    public GameObject prefGroundMid;
    public GameObject prefGroundEnd;
    public GameObject prefGroundEndToSpawnNext;
    public Transform[] pointSpawnGroundStart;
    /// <summary>
    /// Indexed in step with pointSpawnGroundStart, so it needs at least as many entries as that
    /// array.
    /// </summary>
    public int[] numbGroundMid;
    public GameObject prefTraps;
	public Transform[] pointSpawnTraps;
	public GameObject prefNotLoopOW;
	public Transform[] pointSpawnNotLoopOW;
	public GameObject prefLoopStartOW;
	public GameObject prefLoopMidOW;
	public Transform[] pointSpawnLoopOW;
	/// <summary>
	/// Indexed in step with pointSpawnLoopOW.
	/// </summary>
	public int[] numbMidLoopOW;
	public GameObject prefBox;
	public Transform[] pointSpawnBox;
	public GameObject prefBoxCoin;
	public Transform[] pointSpawnBoxCoin;
	public GameObject prefPost;
	public Transform[] pointSpawnPost;
	public GameObject prefChair;
	public Transform[] pointSpawnChair;
	public GameObject prefTree;
	public Transform[] pointSpawnTree;
	public GameObject prefObstacleGreen;
	public GameObject prefObstacleFire;
	public Transform[] pointSpawnObstacle;
	public GameObject prefNail;
	public Transform[] pointSpawnNail;
	public GameObject prefJar;
	public Transform[] pointSpawnJar;
	public GameObject prefDoorFinish;
	public Transform pointSpawnDoorFinish;

	/// <summary>
	/// Every spawner except SpawnGround and SpawnCoin returns early when its prefab is null, so a
	/// segment only needs the prefabs it uses assigned.
	/// </summary>
	void Start() {
		SpawnGround ();
		SpawnGeneral (prefTraps, pointSpawnTraps);
		SpawnOneWayPlatform ();
		SpawnCoin ();
		SpawnGeneral (prefDecorate, pointSpawnDecorate);
		SpawnGeneral (prefTorch, pointSpawnTorch);
		SpawnGeneral (prefHangingLight, pointSpawnHanginLight);
		SpawnGeneral (prefSword, pointSpawnSword);
		SpawnZombie ();
		SpawnGeneral (prefBox, pointSpawnBox);
		SpawnGeneral (prefBoxCoin, pointSpawnBoxCoin);
		SpawnGeneral (prefPost, pointSpawnPost);
		SpawnGeneral (prefChair, pointSpawnChair);
		SpawnGeneral (prefTree, pointSpawnTree);
		SpawnGeneral (prefDoorFinish, pointSpawnDoorFinish);
		SpawnObstacle ();
		SpawnGeneral (prefNail, pointSpawnNail);
		SpawnGeneral (prefJar, pointSpawnJar);
    }

    void SpawnCoin() {
        if (prefCoin == null) {
            return;
        }
        // Only the prefab's bounds are read, so the spacing uses the prefab's sprite size.
        sizeOfCoin = prefCoin.GetComponent<SpriteRenderer>().bounds.size;
        for (int i = 0; i < pointSpawnCoin.Length; i++) {
            // Point i gets 8 + 2i coins: 8 at the first point, 10 at the second, and so on. The
            // count is always even, so both rows come out the same length.
            SpawnCoinForAPoint(8 + 2 * i, pointSpawnCoin[i].transform.position);
        }
    }

    /// <summary>
    /// Lays coins left to right with a 0.1 gap. Halfway through, it returns to the origin x and
    /// moves up one coin height plus 0.1. For 8 coins, coins 0–3 form the bottom row and coins 4–7
    /// the top row.
    /// </summary>
    void SpawnCoinForAPoint(int numbCoin, Vector2 posOrigin) {
        float posX = posOrigin.x;
        float posY = posOrigin.y;
        for (int i = 0; i < numbCoin; i++) {
            if (i == (numbCoin/2)) {
                posX = posOrigin.x;
                posY += sizeOfCoin.y + 0.1f;
            }
            GameObject coin = Instantiate(prefCoin, new Vector2(posX, posY), Quaternion.identity);
            // Every coin is parented under the first coin point, whichever point it was laid out
            // from.
            coin.transform.parent = pointSpawnCoin[0].transform;
            posX += sizeOfCoin.x + 0.1f;
        }
    }

    /// <summary>
    /// Single-point overload; used for the finish door.
    /// </summary>
    void SpawnGeneral(GameObject prefSpawn, Transform pointSpawns) {
        if (prefSpawn == null) {
            return;
        }
        GameObject clone = Instantiate(prefSpawn, pointSpawns.position, Quaternion.identity);
        clone.transform.parent = pointSpawns.transform;
    }

    void SpawnGeneral(GameObject prefSpawn, Transform[] pointSpawns) {
		if (prefSpawn == null) {
			return;
		}
		for (int i = 0; i < pointSpawns.Length; i++) {
			GameObject clone = Instantiate(prefSpawn, pointSpawns[i].position, Quaternion.identity);
			clone.transform.parent = pointSpawns[i].transform;
		}
	}

	/// <summary>
	/// Zombie i uses prefab prefZombie[i], so prefZombie needs at least as many entries as
	/// pointSpawnZombie. Only an empty prefab array skips spawning.
	/// </summary>
	void SpawnZombie() {
		if (prefZombie.Length == 0) {
			return;
		}
		for (int i = 0; i < pointSpawnZombie.Length; i++) {
			GameObject zombie = Instantiate(prefZombie[i], pointSpawnZombie[i].position, Quaternion.identity);
			zombie.transform.parent = pointSpawnZombie[i].transform;
		}
	}

	void SpawnGround() {
        // Only prefGroundStart is checked. The mid and end prefabs are read without a check once a
        // start prefab is set.
        if (prefGroundStart == null) {
            return;
        }
        for (int i = 0; i < pointSpawnGroundStart.Length; i++) {
            //Point Start -- Point 1 -- Point 2 ...
            GameObject groundStart = Instantiate(prefGroundStart, pointSpawnGroundStart[i].position, Quaternion.identity);
            groundStart.transform.parent = pointSpawnGroundStart[i];
            // Each mid step is 0.015 narrower than the sprite, so consecutive mids overlap by that
            // much.
            float sizeGroundMidX = prefGroundMid.GetComponent<SpriteRenderer>().bounds.size.x - 0.015f;
            float sizeGroundStartX = prefGroundStart.GetComponent<SpriteRenderer>().bounds.size.x;
            // This puts the first mid's centre half a start width plus half a step past the point,
            // less 0.015. For example, with a start width of 2 and a mid width of 1, the step is
            // 0.985 and the first mid sits 1.4775 to the right of the point.
            float posX = pointSpawnGroundStart[i].position.x + sizeGroundStartX / 2 + sizeGroundMidX / 2 - 0.015f;
            float posY = pointSpawnGroundStart[i].position.y;
            for (int j = 0; j < numbGroundMid[i]; j++) {
                GameObject groundMid = Instantiate(prefGroundMid, new Vector2(posX, posY), Quaternion.identity);
                groundMid.transform.parent = pointSpawnGroundStart[i];
                posX += sizeGroundMidX;
            }
            // Only the last strip ends with prefGroundEndToSpawnNext. Every earlier strip ends
            // with prefGroundEnd.
            if (i==(pointSpawnGroundStart.Length-1) ) {
                float sizeGroundEndToSpawnNextX = prefGroundEndToSpawnNext.GetComponent<SpriteRenderer>().bounds.size.x
                    - 0.015f;
                // After the mid loop, posX is where the next mid's centre would be. Stepping back
                // half a mid and forward half an end centres the end piece against the last mid.
                posX = posX - sizeGroundMidX / 2 + sizeGroundEndToSpawnNextX / 2;
                GameObject groundEnd = Instantiate(prefGroundEndToSpawnNext, new Vector2(posX, posY), 
                    Quaternion.identity);
                groundEnd.transform.parent = pointSpawnGroundStart[i];
            } else {
                float sizeGroundEndX = prefGroundEnd.GetComponent<SpriteRenderer>().bounds.size.x
                    - 0.015f;
                posX = posX - sizeGroundMidX / 2 + sizeGroundEndX / 2;
                GameObject groundEnd = Instantiate(prefGroundEnd, new Vector2(posX, posY),
                    Quaternion.identity);
                groundEnd.transform.parent = pointSpawnGroundStart[i];
            }
        }
	}

	void SpawnOneWayPlatform() {
		SpawnOneWayPlatformNotLoop ();
		SpawnOneWayPlatformLoop ();
	}

	void SpawnOneWayPlatformNotLoop() {
		if (prefNotLoopOW == null) {
			return;
		}
		for (int i = 0; i < pointSpawnNotLoopOW.Length; i++) {
			GameObject platform = Instantiate(prefNotLoopOW, pointSpawnNotLoopOW[i].position, 
				pointSpawnNotLoopOW[i].rotation);
			platform.transform.parent = pointSpawnNotLoopOW[i].transform;
		}
	}

	void SpawnOneWayPlatformLoop() {
		if (prefLoopStartOW == null) {
			return;
		}
		for (int i = 0; i < pointSpawnLoopOW.Length; i++) {
			GameObject platformStart = Instantiate(prefLoopStartOW, pointSpawnLoopOW[i].position, Quaternion.identity);
			platformStart.transform.parent = pointSpawnLoopOW[i].transform;
			float sizeGroundStartX = prefLoopStartOW.GetComponent<SpriteRenderer>().bounds.size.x;
			// Uses the same overlapping layout as SpawnGround, with the start prefab reused for
			// both ends.
			float sizeGroundMidX = prefLoopMidOW.GetComponent<SpriteRenderer>().bounds.size.x - 0.015f;
			float posX = pointSpawnLoopOW[i].position.x + sizeGroundStartX / 2 + sizeGroundMidX / 2 - 0.015f;
			float posY = pointSpawnLoopOW[i].position.y;
			for (int j = 0; j < numbMidLoopOW[i]; j++) {
				GameObject platformMid = Instantiate(prefLoopMidOW, new Vector2(posX, posY), Quaternion.identity);
				// Mids and the end piece are parented to the spawn point's parent, not to the
				// point itself; only the start piece goes under the point.
				platformMid.transform.parent = pointSpawnLoopOW[i].parent;
				posX += sizeGroundMidX;
			}
			posX = posX - sizeGroundMidX / 2 + sizeGroundStartX / 2 - 0.015f;
			GameObject platformEnd = Instantiate(prefLoopStartOW, new Vector2(posX, posY), Quaternion.identity);
			platformEnd.transform.parent = pointSpawnLoopOW[i].parent;
			// Negating the x scale mirrors the start sprite, so it serves as the right-hand end.
			platformEnd.transform.localScale = new Vector2(-platformEnd.transform.localScale.x, platformEnd.transform.localScale.y);
		}
	}
		
    // Xóa prefabs khi thoát khỏi level
	public void DeleteAllChild() {
		int numb = transform.childCount;
        // Destroys children from the last down to index 1; child 0 is left to the Destroy of this
        // object, which also removes its children.
        for (int i = numb-1; i > 0; i--) {
			Destroy(transform.GetChild(i).gameObject);
		}
		Destroy(gameObject);
	}

	public void SpawnObstacle() {
		// Only the fire prefab is checked; odd points still clone prefObstacleGreen.
		if (prefObstacleFire == null) {
			return;
		}
		for (int i = 0; i < pointSpawnObstacle.Length; i++) {
			GameObject obstacle;
			// Points alternate by index: 0, 2, 4… get fire and 1, 3, 5… get green, each taking its
			// point's rotation.
			if (i % 2 == 0) {
				obstacle = Instantiate(prefObstacleFire, pointSpawnObstacle[i].position, pointSpawnObstacle[i].rotation);
			} else {
				obstacle = Instantiate(prefObstacleGreen, pointSpawnObstacle[i].position, pointSpawnObstacle[i].rotation);
			}
			obstacle.transform.parent = pointSpawnObstacle[i].transform;
		}
	}

}
