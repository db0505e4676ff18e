/*
 * Teleports the player to coord_transiton behind a fade to black when E is pressed inside this
 * door's trigger, or shows a warning instead when isLocked is set. The trigger callbacks keep
 * inTrigger current. Update plays the vent or door sound, turns off PlayerGo input, forces the
 * idle animation and starts the fade-in. One second later player_moving moves the player, starts
 * the fade-out and gives input back, and one second after that the fader object is switched off.
 */
using UnityEngine;

public class DoorTransition: MonoBehaviour
{
    [SerializeField] Vector2 coord_transiton;
    [SerializeField] GameObject FaderBlack;
    [SerializeField] GameObject Player;
    [SerializeField] GameObject warning;
    [SerializeField] AudioClip clip_vent;
    [SerializeField] AudioClip clip_door;
    public GameObject trig;
    private bool inTrigger;
    public bool isLocked;
    public bool notRights;
    private float timer;
    public bool needText;
    public string text;
    public bool ventilation;
    private void Update()
    {
        timer = timer + Time.deltaTime;
        // E is ignored until 2.3 s have passed since the last accepted press, which covers the 2 s
        // fade sequence. Any press after that restarts the timer, even away from the door.
        if (timer > 2.3f)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                timer = 0;
                if (!isLocked && inTrigger)
                {
                    
                    if (ventilation)
                    {
                        Player.GetComponent<AudioSource>().PlayOneShot(clip_vent);
                    }
                    else
                    {
                        Player.GetComponent<AudioSource>().PlayOneShot(clip_door);
                    }
                    Player.GetComponent<PlayerGo>().keyboard_on = false;
                    Player.GetComponent<Animator>().Play("player_idle");
                    // Keeps PlayerGo's cached AnimationState in step with the clip played directly
                    // above, so later ChangeAnimation calls compare against what is really
                    // playing.
                    Player.GetComponent<PlayerGo>().AnimationState = "player_idle";
                    FaderBlack.SetActive(true);
                    FaderBlack.GetComponent<Animator>().Play("Fader_on");
                    Invoke("player_moving", 1f);
                }
                else if (inTrigger && isLocked)
                {
                    warning.SetActive(true);
                    warning.GetComponent<WarningText>().InputText("Дверь закрыта");
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inTrigger = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            inTrigger = false;
        }
    }
    /// <summary>
    /// Runs only through Invoke, about 1 s after the fade-in starts, so the move happens while the
    /// screen is black.
    /// </summary>
    void player_moving()
    {
        Player.transform.position = coord_transiton;
        FaderBlack.GetComponent<Animator>().Play("Fader_off");
        Player.GetComponent<PlayerGo>().keyboard_on = true;
        Invoke("SetNotActive", 1f);
    }
    private void SetNotActive()
    {
        FaderBlack.SetActive(false);
    }
}
