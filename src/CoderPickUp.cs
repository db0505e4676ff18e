/*
 * Lets the player pick the item up with E while inside this trigger. Picking up plays a sound on
 * the player, enables the CoderTrigger script on another object, sets the inventory's coder flag,
 * shows a text object and swaps this sprite for the empty one.
 */
using UnityEngine;

public class CoderPickUp : MonoBehaviour
{
    [SerializeField]
    private GameObject coder_trig;
    [SerializeField]
    private GameObject Player;
    [SerializeField]
    private GameObject trigger_text;
    [SerializeField]
    private AudioClip pickUp;
    private bool in_trigger;
    [SerializeField]
    private Sprite empty;
    void Update()
    {
        // Pressing E again while still inside repeats all five steps.
        if (in_trigger && Input.GetKeyDown(KeyCode.E))
        {
            Player.GetComponent<AudioSource>().PlayOneShot(pickUp);
            coder_trig.GetComponent<CoderTrigger>().enabled = true;
            Player.GetComponent<inventory>().coder = true;
            trigger_text.SetActive(true);
            gameObject.GetComponent<SpriteRenderer>().sprite = empty;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            in_trigger = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            in_trigger = false;
        }
    }
}
