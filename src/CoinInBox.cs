/*
 * After a coin first touches anything, it waits half a second and fades its sprite in 0.05 alpha
 * steps every 0.1 s, which takes about two seconds. It then deactivates so that BoxCoin can reuse
 * it.
 */
using System.Collections;
using UnityEngine;

public class CoinInBox : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        StartCoroutine(Delete());
    }

    IEnumerator Delete()
    {
        yield return new WaitForSeconds(0.5f);
        SpriteRenderer spriteCoin = gameObject.GetComponent<SpriteRenderer>();
        float alpha = 1f;
        do
        {
            alpha -= 0.05f;
            spriteCoin.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.1f);
        } while (alpha > 0);
        gameObject.SetActive(false);
    }
}
