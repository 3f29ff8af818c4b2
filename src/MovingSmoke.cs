/*
 * Keeps a smoke object at its starting height and, every frame, moves it to a random x between one
 * and two half screen widths right of the camera's center, past the right edge of the view.
 */
using System.Collections;
using UnityEngine;

public class MovingSmoke : MonoBehaviour{
    private float ySmoke = 0;
    private float xMinSmoke;
    private float xMaxSmoke;
    private int countSmokeBegin = 0;
    // Use this for initialization
    void Start(){
        ySmoke = gameObject.transform.position.y;
    }

    // Update is called once per frame
    void Update(){
        xMinSmoke = Camera.main.aspect * Camera.main.orthographicSize;
        // Aspect times orthographicSize is half the visible width; e.g. aspect 1.6 and size 5 give
        // 8, so x is camera x plus 8 to 16.
        xMaxSmoke = 2 * xMinSmoke;
        gameObject.transform.position = new Vector2(Camera.main.transform.position.x + Random.Range(xMinSmoke, xMaxSmoke), ySmoke);
    }

    IEnumerator EndExplosive()
    {
        // The first ten runs spread smoke across the visible width, the eleventh moves it 2 to 6
        // half widths right, and each run starts another after 0.3 seconds.
        if (countSmokeBegin < 10) {
            countSmokeBegin++;
            xMinSmoke = -Camera.main.aspect * Camera.main.orthographicSize;
            xMaxSmoke = Camera.main.aspect * Camera.main.orthographicSize;
        } else if (countSmokeBegin == 10) {
            xMinSmoke = 2 * Camera.main.aspect * Camera.main.orthographicSize;
            xMaxSmoke = 3 * xMinSmoke;
            countSmokeBegin++;
        }
        gameObject.transform.position = new Vector2(Camera.main.transform.position.x + Random.Range(xMinSmoke, xMaxSmoke), ySmoke);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(EndExplosive());
    }

}
