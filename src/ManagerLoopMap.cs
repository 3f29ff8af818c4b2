/*
 * Spawns the level's map segments in order. Start places an opening segment, and each
 * InstantiateMap call clones the next segment from the array that belongs to the selected level.
 * The static offsizeOfMapLoopBoss is shared with LoopMapForBoss, which resets it and grows it as
 * the boss ground extends. One segment of level 4 is shifted by that amount.
 */
using UnityEngine;
using Assets.Scripts.Select;

public class ManagerLoopMap : MonoBehaviour {
    /// <summary>
    /// Horizontal distance the boss ground has been extended, written by LoopMapForBoss.
    /// </summary>
    public static float offsizeOfMapLoopBoss = 0f;
	public GameObject[] loopMapStart;
    public GameObject[] loopMapLevel0;
	public GameObject[] loopMapLevel1;
	public GameObject[] loopMapLevel2;
	public GameObject[] loopMapLevel3;
	public GameObject[] loopMapLevel4;
	public GameObject[] loopMapLevel5;
	public GameObject[] loopMapLevel6;
	public GameObject[] loopMapLevel7;
	public GameObject[] loopMapLevel8;
	public GameObject[] loopMapLevel9;
    public GameObject[] loopMapLevel10;
    public GameObject[] loopMapLevel11;
    public GameObject[] loopMapLevel12;
    public GameObject[] loopMapLevel13;
    public GameObject[] loopMapLevel14;
    public GameObject[] loopMapLevel15;
    public GameObject[] loopMapLevel16;
    public GameObject[] loopMapLevel17;
    public GameObject[] loopMapLevel18;
    public GameObject[] loopMapLevel19;
    public GameObject[] loopMapLevel20;
    public GameObject[] loopMapLevel21;
    public GameObject[] loopMapLevel22;
    public GameObject[] loopMapLevel23;
    /// <summary>
    /// Starts at -1 because InstantiateMap increments it before use, so the first call clones index
    /// 0. It is never reset, so each call moves one segment further and runs past the array end if
    /// called too often.
    /// </summary>
    private int mapCurrent = -1;

    
    void Start() {
        // Opening segments cycle every four levels; for example, level 6 uses loopMapStart[2] and
        // level 13 uses loopMapStart[1].
        Instantiate(loopMapStart[SelectController.levelSelect % 4]);
    }

    public void InstantiateMap() {
        mapCurrent++;
		// Level L and level L + 24 share one segment array, for example 3 and 27. A level outside
		// 0–47 matches no case and spawns nothing. Each clone keeps its prefab's own position.
		switch (SelectController.levelSelect) {
		case 0:
		case 24:
            Instantiate(loopMapLevel0[mapCurrent]);
			break;
		case 1:
		case 25:
            Instantiate(loopMapLevel1[mapCurrent]);
			break;
		case 2:
		case 26:
            Instantiate(loopMapLevel2[mapCurrent]);
			break;
		case 3:
		case 27:
            Instantiate(loopMapLevel3[mapCurrent]);
			break;
		case 4:
        case 28:
            // Segment 8 of this level is moved right by the boss ground's accumulated extension,
            // so it starts where the extended ground ends; every other segment keeps its prefab
            // position.
            if (mapCurrent != 8) {
                Instantiate(loopMapLevel4[mapCurrent]);
                    } else {
                        Vector2 pos = loopMapLevel4[mapCurrent].transform.position;
                Instantiate(loopMapLevel4[mapCurrent],
                    new Vector2(pos.x + offsizeOfMapLoopBoss, pos.y), Quaternion.identity);
                    }
			break;
		case 5:
        case 29:
            Instantiate(loopMapLevel5[mapCurrent]);
			break;
        case 6:
        case 30:
            Instantiate(loopMapLevel6[mapCurrent]);
			break;
		case 7:
        case 31:
            Instantiate(loopMapLevel7[mapCurrent]);
			break;
		case 8:
        case 32:
            Instantiate(loopMapLevel8[mapCurrent]);
			break;
		case 9:
        case 33:
            Instantiate(loopMapLevel9[mapCurrent]);
			break;
        case 10:
        case 34:
            Instantiate(loopMapLevel10[mapCurrent]);
            break;
        case 11:
        case 35:
            Instantiate(loopMapLevel11[mapCurrent]);
            break;
        case 12:
        case 36:
            Instantiate(loopMapLevel12[mapCurrent]);
            break;
        case 13:
        case 37:
            Instantiate(loopMapLevel13[mapCurrent]);
            break;
        case 14:
        case 38:
            Instantiate(loopMapLevel14[mapCurrent]);
            break;
        case 15:
        case 39:
            Instantiate(loopMapLevel15[mapCurrent]);
            break;
        case 16:
        case 40:
            Instantiate(loopMapLevel16[mapCurrent]);
            break;
        case 17:
        case 41:
            Instantiate(loopMapLevel17[mapCurrent]);
            break;
        case 18:
        case 42:
            Instantiate(loopMapLevel18[mapCurrent]);
            break;
        case 19:
        case 43:
            Instantiate(loopMapLevel19[mapCurrent]);
            break;
        case 20:
        case 44:
            Instantiate(loopMapLevel20[mapCurrent]);
            break;
        case 21:
        case 45:
            Instantiate(loopMapLevel21[mapCurrent]);
            break;
        case 22:
        case 46:
            Instantiate(loopMapLevel22[mapCurrent]);
            break;
        case 23:
        case 47:
            Instantiate(loopMapLevel23[mapCurrent]);
            break;
        }
	}
}
