/*
 * Breaks a coin box when the player overlaps it while attacking or airborne. Pieces fly out,
 * twenty coin objects burst from the box, and twenty coins are credited to the canvas at once.
 * Coin objects are pooled in a static list, so a coin that CoinInBox has deactivated after landing
 * is reactivated instead of creating a new instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxCoin : MonoBehaviour
{
    public GameObject[] pieces;
    public GameObject preCoin;

    private CanvasController canvasController;
    /// <summary>
    /// Static, so all coin boxes share one pool; each box's Start assigns a fresh empty list to it.
    /// </summary>
    private static List<GameObject> coinInBox;

    private readonly int NUMBER_COIN_IN_BOX = 20;

    void Start()
    {
        coinInBox = new List<GameObject>();
        canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
    }
    void OnTriggerStay2D(Collider2D coll)
    {
        Player player = coll.gameObject.GetComponent<Player>();
        if (coll.gameObject.tag == "Player")
        {
            int stateAttack = player.GetStateAttack();
            // Jumping onto the box also breaks it, unlike Box, which needs an attack.
            if (stateAttack != StateAttack.NULL || player.IsGround() == false)
            {
                coll.gameObject.GetComponent<Player>().HitObject();
                float min, max;
                // States 3 and 4 are the horizontal attacks set by Player.AttackHorizontal, so
                // pieces and coins are thrown forward with x from 4 to 6. Otherwise x spreads from
                // -1 to 3.
                if (stateAttack == 3 || stateAttack == 4) {
                    min = 4f;
                    max = 6f;
                }else
                {
                    min = -1f;
                    max = 3f;
                }
                for (int i = 0; i < pieces.Length; i++)
                {
                    pieces[i].SetActive(true);
                    pieces[i].transform.parent = null;
                    pieces[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(min, max), Random.Range(4f, 7f)), ForceMode2D.Impulse);
                }

                int indexCoinInBox = 0;
                for (int i = 0; i < NUMBER_COIN_IN_BOX; i++)
                {
                    bool isFindCoinInBox = false;
                    // Reuses the first inactive pooled coin and stops there. Once activated, that
                    // coin no longer matches, so the next pass of the outer loop takes a different
                    // one.
                    for (int j = indexCoinInBox; j < coinInBox.Count; j++)
                    {                        
                        if (coinInBox[j].active == false)
                        {
                            isFindCoinInBox = true;
                            Vector3 pos = gameObject.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f), 0f);
                            coinInBox[j].SetActive(true);
                            coinInBox[j].transform.position = pos;
                            coinInBox[j].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(min, max), Random.Range(4f, 7f)), ForceMode2D.Impulse);
                            break;
                        }
                    }
                    // No inactive coin was found, so the pool grows by one new instance.
                    if (isFindCoinInBox == false)
                    {
                        Vector3 pos = gameObject.transform.position + new Vector3(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f), 0f);
                        GameObject coin = Instantiate(preCoin, pos, Quaternion.identity);
                        coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(min, max), Random.Range(4f, 7f)), ForceMode2D.Impulse);
                        coinInBox.Add(coin);
                    }
                    Debug.Log("Coin = " + coinInBox.Count);
                }
                // The credit is fixed at the constant and does not depend on the spawned coins
                // being picked up.
                canvasController.AddCoin(NUMBER_COIN_IN_BOX);
                Destroy(gameObject);
            }
        }
    }
}
