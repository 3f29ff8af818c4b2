/*
 * Drives the player character. FixedUpdate turns stateRun into velocity (running, idle, or one of
 * three knockback motions) and feeds the animator. It then casts short rays against the Ground
 * layer to set grounded and to detect landings, which end the current attack. Other scripts call
 * the public methods to start attacks, apply forces, play sounds, knock back or revive the player,
 * and to grow or shrink the Hugo form through coroutines. Attack states are integers: NULL when
 * idle, 1 and 2 from AttackVertical, and 3 and 4 from AttackHorizontal, alternating on each press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    //MovementPlayer
    private float speed;
    private Transform tranPlayer;
    private SpriteRenderer spritePlayer;
    private Rigidbody2D rigidPlayer;
    private Animator animPlayer;
    /// <summary>
    /// Running speed. AttackVertical lowers speed to 4/5 of this, 2 * 4 / 5 = 1.6, and Running or
    /// AttackHorizontal restore it.
    /// </summary>
    private readonly float MOVEMENT_SPEED_DEFAULT = 2f;

    //SoundPlayer
    private AudioSource[] audioPlayers; //0 AddForceVercitcal , 1 AddForceHorizontal , 2 StartDie, 3 HitObject, 4 GetCoin, 5 ZombieDie

    //CheckSetting
    private bool isRunningBack = true;
    private ManagerMusic managerMusic;

    //StateAttack
    public StateRun stateRun;
    /// <summary>
    /// Current is NULL outside an attack. Last keeps the previous attack after FinishAttack, so the
    /// next press picks the other animation variant.
    /// </summary>
    private int stateAttackLast;
    private int stateAttackCurrent;
    
    //CheckGround
    public Transform groundCheckLeft;
    public Transform groundCheckRight;
    public Transform checkRight;
    private bool grounded;//ground with right and left
    public GameObject paticalBurst;
    /// <summary>
    /// Set by LateUpdate whenever ground is under the player, and cleared on each landing.
    /// </summary>
    private bool wasGroundedLateFrame;
    /// <summary>
    /// Set on any physics step with no ground hit, so a landing requires the player to have left
    /// the ground first.
    /// </summary>
    private bool wasEscapeGround;

    //Button Attack
    public Image btnAttackHor;

    //Controll Canvas
    public CanvasController canvasController;

    //Coin Explosion
    public GameObject coinExplosion;
    private IList<GameObject> coinEffects;

    //Hugo
    public bool isHugo;

    //AudioClip
    public AudioClip hugoDie;
    public AudioClip bigEyeDie;
    public AudioClip deadGirlDie;
    public AudioClip dinosaurDie;
    public AudioClip ghostDie;
    public AudioClip soldierDie;
    public AudioClip batDie;

    // Use this for initialization
    void Start () {
        tranPlayer = gameObject.transform;
        spritePlayer = gameObject.GetComponent<SpriteRenderer>();
        rigidPlayer = GetComponent<Rigidbody2D>();
        animPlayer = GetComponent<Animator>();
        audioPlayers = GetComponents<AudioSource>();
        stateAttackLast = StateAttack.NULL;
        stateAttackCurrent = StateAttack.NULL;
        speed = MOVEMENT_SPEED_DEFAULT;
        stateRun = StateRun.Idle;
        managerMusic = new ManagerMusic();
    }
    void FixedUpdate()
    {
        animPlayer.SetInteger("run", (int)stateRun);
        switch (stateRun)
        {
            case StateRun.Idle:
                // Zeroing is skipped during an attack so that motion during the attack is not
                // cancelled.
                if (stateAttackCurrent == StateAttack.NULL)
                {
                    rigidPlayer.velocity = Vector2.zero;
                }
                break;
            case StateRun.RunToWard: //running
                rigidPlayer.velocity = new Vector2(speed, rigidPlayer.velocity.y);
                // Reaching the running state re-arms the knockback velocities for the next hit.
                if (isRunningBack == false)
                {
                    isRunningBack = true;
                }
                break;
            case StateRun.RunBackHigh://Running Back because kiiled by Horizontal
            case StateRun.RunBackLow://Running Back because killed by Vertical
            case StateRun.Falling://Running Back because killed by Heart
                // Each physics step overwrites velocity: RunBackHigh (-3.5, 4) hops back,
                // RunBackLow (-3.5, 0) slides back, and Falling (-3, -2.5) drops back.
                if (isRunningBack)
                {
                    if (stateRun == StateRun.RunBackHigh)
                    {
                        rigidPlayer.velocity = new Vector2(-3.5f, 4f);
                    }
                    else if (stateRun == StateRun.RunBackLow)
                    {
                        rigidPlayer.velocity = new Vector2(-3.5f, 0f);
                    }
                    else if (stateRun == StateRun.Falling)
                    {
                        rigidPlayer.velocity = new Vector2(-3f, -2.5f);
                    }
                }
                else
                {
                    // Velocity is left to physics here. Unity's Vector2 equality is approximate,
                    // so once the player has nearly stopped, it returns to running.
                    rigidPlayer.velocity = new Vector2(rigidPlayer.velocity.x, rigidPlayer.velocity.y);
                    if(rigidPlayer.velocity == Vector2.zero)
                    {
                        stateRun = StateRun.RunToWard;
                        isRunningBack = true;
                    }
                }
                break;
        }

        //-------------------------------------Check Ground-------------------------------------------
        RaycastHit2D hitLeft = Physics2D.Raycast(groundCheckLeft.position, Vector2.down, 0.14f, 1 << LayerMask.NameToLayer("Ground"));
        RaycastHit2D hitRight = Physics2D.Raycast(groundCheckRight.position, Vector2.down, 0.14f, 1 << LayerMask.NameToLayer("Ground"));
        RaycastHit2D hitFront = Physics2D.Raycast(groundCheckRight.position, Vector2.right, 0.12f, 1 << LayerMask.NameToLayer("Ground"));
        if (hitLeft.collider != null || hitRight.collider != null || hitFront.collider != null)
        {
            grounded = true;
            // A landing fires on the first grounded step after being airborne, provided LateUpdate
            // has seen ground since the last landing and the player is not rising. The landing
            // ends the attack and spawns the burst.
            if (wasGroundedLateFrame == true && wasEscapeGround == true)
            {
                if (rigidPlayer.velocity.y <= 0)
                {
                    FinishAttack();
                    wasGroundedLateFrame = false;
                    wasEscapeGround = false;
                    Instantiate(paticalBurst, groundCheckRight.position, groundCheckRight.rotation);
                }
            }
        }
        else
        {
            grounded = false;
            wasEscapeGround = true;
        }
        
        //set true for animation jump and falling
        animPlayer.SetBool("isGround", grounded);
        animPlayer.SetFloat("velocity", rigidPlayer.velocity.y);
        
        //check ground and set velocity animation radio
        hitLeft = Physics2D.Raycast(groundCheckLeft.position, Vector2.down, 0.8f, 1 << LayerMask.NameToLayer("Ground"));
        if(hitLeft.collider == null)
        {
            animPlayer.SetBool("isDistanceBig", true);
        }
        else
        {
            animPlayer.SetBool("isDistanceBig", false);
        }
        //-----------------------------------Check Ground-------------------------------------------
    }
    public bool IsGround()
    {
        return grounded;
    }
    void LateUpdate()
    {
        // Casts the same three rays as FixedUpdate, after the frame's updates, to mark ground for
        // the landing check.
        RaycastHit2D hitLeft = Physics2D.Raycast(groundCheckLeft.position, Vector2.down, 0.14f, 1 << LayerMask.NameToLayer("Ground"));
        RaycastHit2D hitRight = Physics2D.Raycast(groundCheckRight.position, Vector2.down, 0.14f, 1 << LayerMask.NameToLayer("Ground"));
        RaycastHit2D hitFront = Physics2D.Raycast(groundCheckRight.position, Vector2.right, 0.12f, 1 << LayerMask.NameToLayer("Ground"));
        if (hitLeft.collider != null || hitRight.collider != null || hitFront.collider != null)
        {
            wasGroundedLateFrame = true;
        }
    }
    public void AttackVertical()
    {
        // Speed drops even in the air, but the attack state only changes on the ground.
        speed = 4*MOVEMENT_SPEED_DEFAULT / 5;
        if (grounded)
        {
            // After 2 or 4 the next state is 1; after anything else it is 2. For example, NULL
            // gives 2, then 1, then 2.
            if (stateAttackLast == 2 || stateAttackLast == 4)
            {
                stateAttackCurrent = 1;
            }
            else
            {
                stateAttackCurrent = 2;
            }
            stateAttackLast = stateAttackCurrent;
            animPlayer.SetInteger("attack", stateAttackCurrent);
        }
    }
    public void AttackHorizontal()
    {

        // Same alternation with 3 and 4: after 2 or 4 it picks 3, otherwise 4. It needs no ground
        // contact.
        if (stateAttackLast == 2 || stateAttackLast == 4)
        {
            stateAttackCurrent = 3;
        }
        else
        {
            stateAttackCurrent = 4;
        }
        stateAttackLast = stateAttackCurrent;
        speed = MOVEMENT_SPEED_DEFAULT;
        animPlayer.SetInteger("attack", stateAttackCurrent);
    }
    public void AddForceVertical()
    {
        // ForceMode2D.Force in a single call acts for one physics step, pushing up and forward
        // together.
        rigidPlayer.AddForce(new Vector2(650f, 650f), ForceMode2D.Force);
        if (managerMusic.GetSound())
        {
            audioPlayers[0].Play();
        }
    }
    public void AddForceHorizontal()
    {
        rigidPlayer.AddForce(Vector3.right*50f, ForceMode2D.Force);
        if (managerMusic.GetSound())
        {
            audioPlayers[1].Play();
        }
    }
    public void StartDie()
    {
        if (managerMusic.GetSound())
        {
            audioPlayers[2].Play();
        }
    }
    public void DieH()
    {
        // DieH and DieV do the same thing: stop forcing knockback velocity and end the attack.
        isRunningBack = false;
        FinishAttack();
    }

    public void DieV()
    {
        isRunningBack = false;
        FinishAttack();
    }

    public void Running()
    {
        speed = MOVEMENT_SPEED_DEFAULT;
    }
    public void FinishAttack()
    {
        // stateAttackLast is kept, so the alternation continues across attacks.
        stateAttackCurrent = StateAttack.NULL;
        animPlayer.SetInteger("attack", stateAttackCurrent);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        string tag = coll.gameObject.tag;
        // Fire sets the die trigger and reports the death. Soldier only stops the player. Coin
        // plays a sound, credits one coin, shows the burst and destroys the coin object.
        if (tag == "Fire")
        {
            animPlayer.SetTrigger("die");
            canvasController.PlayerDie();
        }
        else if (tag == "Soldier")
        {
            stateRun = StateRun.Idle;
        }
        else if (tag == "Coin")
        {
            if (managerMusic.GetSound())
            {
                audioPlayers[4].Play();
            }
            canvasController.AddCoin();
            Instantiate(coinExplosion, coll.gameObject.transform.position, Quaternion.identity);
            Destroy(coll.gameObject);
        }
    }
    public int GetStateAttack()
    {
        return stateAttackCurrent;
    }
    public void SetStateRun(StateRun stateRun)
    {
        this.stateRun = stateRun;
    }

    public void ResetForcePlayer()
    {
        rigidPlayer.velocity = Vector2.zero;
    }
    public void Revival(Vector3 posCheckPoint)
    {
        // With no life left, nothing changes. Otherwise the player is deactivated, moved to the
        // checkpoint and set running. Reactivating the player is left to the caller, as
        // EndMapLoopController does one second later.
        if(canvasController.GetLife() > 0)
        {
            gameObject.SetActive(false);
            gameObject.transform.position = posCheckPoint;
            stateRun = StateRun.RunToWard;
            isRunningBack = true;
        }
    }
    public void HitObject()
    {
        // The burst appears 0.4 ahead of and 0.8 above the right foot point.
        Instantiate(paticalBurst, groundCheckRight.position+new Vector3(0.4f,0.8f,0f), groundCheckRight.rotation);
        if (managerMusic.GetSound())
        {
            audioPlayers[3].Play();
        }
    }
    public void TouchItemHealth()
    {
        if (isHugo == false)
        {
            // isHugo is set before growing, so further pickups do nothing until ChangeSmall clears
            // it.
            isHugo = true;
            StartCoroutine("ChangeBig");
        }
    }
    public void PlayerDie()
    {
        if (isHugo)
        {
            StartCoroutine("ChangeSmall");
        }
    }
    /// <summary>
    /// Grows in 0.05 steps every 0.05 s while flashing green and white. The check comes before each
    /// step, so the last scale written is the first value past 1.15.
    /// </summary>
    private IEnumerator ChangeBig()
    {
        float scale = 1f;
        bool flicker = true;
        while (scale <= 1.15f)
        {
            scale += 0.05f;
            tranPlayer.localScale = new Vector2(scale, scale);
            if (flicker)
            {
                flicker = false;
                spritePlayer.color = new Color(0.192f, 0.96f, 0f, 1f);
            }
            else
            {
                flicker = true;
                spritePlayer.color = Color.white;
            }
            yield return new WaitForSeconds(0.05f);
        }
        spritePlayer.color = Color.white;
    }
    /// <summary>
    /// Starts from 1.15 whatever the current scale and steps down while the scale is above 1.05. It
    /// stops at the first value not above 1.05 and clears isHugo only when done.
    /// </summary>
    private IEnumerator ChangeSmall()
    {
        float scale = 1.15f;
        bool flicker = true;
        while (scale > 1.05f)
        {
            scale -= 0.05f;
            tranPlayer.localScale = new Vector2(scale, scale);
            if (flicker)
            {
                flicker = false;
                spritePlayer.color = new Color(0.192f, 0.96f, 0f, 1f);
            }
            else
            {
                flicker = true;
                spritePlayer.color = Color.white;
            }
            yield return new WaitForSeconds(0.05f);
        }
        spritePlayer.color = Color.white;
        isHugo = false;
    }
    public void SoundDieZombie(TypeZombie typeZombie)
    {
        // The clip is chosen only when sound is on. A type with no match plays whatever clip
        // source 5 last held.
        if (managerMusic.GetSound())
        {
            if (typeZombie == TypeZombie.BigEye)
            {
                audioPlayers[5].clip = bigEyeDie;
            }
            else if (typeZombie == TypeZombie.Hugo)
            {
                audioPlayers[5].clip = hugoDie;
            }
            else if (typeZombie == TypeZombie.DeadGirl)
            {
                audioPlayers[5].clip = deadGirlDie;
            }
            else if (typeZombie == TypeZombie.Dinosaur)
            {
                audioPlayers[5].clip = dinosaurDie;
            }
            else if (typeZombie == TypeZombie.Ghost)
            {
                audioPlayers[5].clip = ghostDie;
            }
            else if (typeZombie == TypeZombie.Soldier)
            {
                audioPlayers[5].clip = soldierDie;
            }
            else if (typeZombie == TypeZombie.Bat)
            {
                audioPlayers[5].clip = batDie;
            }
            audioPlayers[5].Play();
        }
    }
}
