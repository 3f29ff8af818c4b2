/*
 * Breaks a box when an attacking player overlaps it. The player's hit effect plays, the child
 * pieces are freed and thrown, one random bonus is spawned beside the box, and the box is
 * destroyed. CreateBonus reads the current life from the canvas, so the odds favour health when
 * the player is hurt.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public GameObject[] pieces;

    public GameObject bonusCoin;
    public GameObject bonusChickenLeg;
    public GameObject bonusHealth;

    private CanvasController canvasController;

    void Start()
    {
        canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        Player player = coll.gameObject.GetComponent<Player>();
        if (coll.gameObject.tag == "Player" && player.GetStateAttack() != StateAttack.NULL)
        {
            coll.gameObject.GetComponent<Player>().HitObject();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i].SetActive(true);
                // Detaching each piece keeps it alive when Destroy removes the box, because
                // destroying a GameObject also destroys its children.
                pieces[i].transform.parent = null;
                pieces[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(4f, 6f), Random.Range(4f, 7f)), ForceMode2D.Impulse);
            }
            CreateBonus();
            Destroy(gameObject);
        }
    }
    private void CreateBonus()
    {
        int life       = canvasController.GetLife();
        int numberBox = Random.Range(0, 3);
        // Only this second draw is used. The integer Random.Range excludes its upper bound, so the
        // value runs from 0 to 9 and each value is a tenth of the odds.
        numberBox      = Random.Range(0, 10);
        // Below full life the split is 0-5 health (60%), 6-7 chicken leg (20%) and 8-9 coin (20%).
        // Otherwise it is 0-2 health (30%), 3-6 chicken leg (40%) and 7-9 coin (30%).
        if (life < CanvasController.LIFE_PLAYER_DEFAULT)
        {
            if (numberBox <= 5)
            {
                Instantiate(bonusHealth,gameObject.transform.position + new Vector3(0.7f,0.5f,0f), Quaternion.identity);
            }else if(numberBox <= 7)
            {
                Instantiate(bonusChickenLeg, gameObject.transform.position + new Vector3(0.7f, 0.5f, 0f), Quaternion.identity);
            }
            else
            {
                Instantiate(bonusCoin, gameObject.transform.position + new Vector3(0.7f, 0.5f, 0f), Quaternion.identity);
            }
        }
        else
        {
            if (numberBox <= 2)
            {
                Instantiate(bonusHealth, gameObject.transform.position + new Vector3(0.7f, 0.5f, 0f), Quaternion.identity);
            }
            else if (numberBox <= 6)
            {
                Instantiate(bonusChickenLeg, gameObject.transform.position + new Vector3(0.7f, 0.5f, 0f), Quaternion.identity);
            }
            else
            {
                Instantiate(bonusCoin, gameObject.transform.position + new Vector3(0.7f, 0.5f, 0f), Quaternion.identity);
            }
        }
    }
}
