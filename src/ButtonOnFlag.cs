/*
 * Toggles ButtonState with the E key while a Player-tagged collider is inside this trigger. It
 * plays ButtonDown when turning the flag off and ButtonUp when turning it on, and the platform
 * scripts poll this flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonOnFlag : MonoBehaviour
{
    public bool ButtonState;
    /// <summary>
    /// Tracks whether the Player is inside; E is read only while it is set.
    /// </summary>
    bool f_player;
    void Update()
    {
        if(f_player && Input.GetKeyDown(KeyCode.E))
        {
           if (ButtonState == true)
           {
                ButtonState = false;
                GetComponent<Animator>().Play("ButtonDown");
           }
           else
           {
                ButtonState = true;
                GetComponent<Animator>().Play("ButtonUp");
           }

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.gameObject.tag == "Player")
            f_player = true;

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
            f_player = false;
    }
}
