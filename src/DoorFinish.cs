/*
 * Runs the level's exit door. Once the player comes close, Update slides the door up each frame
 * and plays its sound, holds the player idle until the door is high enough, then moves the player
 * in and swaps the player's material when very close. Entering the trigger takes control away and
 * stops the camera, and a physical contact calls FinishGame.
 */
using UnityEngine;

public class DoorFinish : MonoBehaviour {

    //CheckMusic
    private Transform tranDoorOpen;
    private AudioSource audioDoorOpen;
    private ManagerMusic managerMusic;

    //GetPlayer
    private GameObject player;
    private Transform tranPlayer;
    private SpriteRenderer spritePlayer;
    public Material materialHidePlayer;
    private Player scriptPlayer;
    private CanvasController canvasController;
	// Use this for initialization
	void Start () {
        tranDoorOpen = gameObject.transform;
        audioDoorOpen = gameObject.GetComponent<AudioSource>();
        managerMusic = new ManagerMusic();
        canvasController = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();

        player = GameObject.FindGameObjectWithTag("Player");
        tranPlayer = player.transform;
        spritePlayer = player.GetComponent<SpriteRenderer>();
        scriptPlayer = player.GetComponent<Player>();
    }
    void Update()
    {
        float dis = tranDoorOpen.position.x-tranPlayer.position.x;
        // dis is door x minus player x, so this is true within 1.2 units and also once the player
        // is past the door. For example, a door at 10 and a player at 9 give 1 - 1.2 < 0.
        if((dis - 1.2)<0)
        {
            if((tranDoorOpen.localPosition.y-1.2f)<0)
            {
                if(audioDoorOpen.isPlaying == false && managerMusic.GetSound())
                {
                    audioDoorOpen.Play();
                }
                tranDoorOpen.position = new Vector3(tranDoorOpen.position.x,tranDoorOpen.position.y+0.015f,tranDoorOpen.position.z);
            }
            else
            {
                audioDoorOpen.Stop();
            }
            // The player waits idle until the door's local y reaches 1, slightly below the 1.2
            // where the door stops rising.
            if ((tranDoorOpen.localPosition.y - 1f) < 0)
            {
                scriptPlayer.SetStateRun(StateRun.Idle);
            }
            else
            {
                scriptPlayer.SetStateRun(StateRun.RunToWard);
                tranPlayer.position = new Vector3(tranPlayer.position.x, tranPlayer.position.y + 0.001f, tranPlayer.position.z);
            }
            // Within 0.5 units of the door, the player's sprite gets materialHidePlayer.
            if ((dis - 0.5f) < 0f)
            {
                spritePlayer.material = materialHidePlayer;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            canvasController.CanControlPlayer(false);
            CameraController.stateMove = StateMove.Idle;
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            canvasController.FinishGame();
        }
    }
}
