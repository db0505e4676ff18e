/*
 * Runs a dialogue once. When the player enters, input is frozen, the idle animation is forced and
 * the serialized text goes to TextTrigger. When the player leaves, this trigger object destroys
 * itself so it never fires again.
 */
using UnityEngine;

public class TriggerSendText: MonoBehaviour
{
    [SerializeField] GameObject dialogs;
    [SerializeField] GameObject Player;
    [SerializeField] string text;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player.GetComponent<PlayerGo>().keyboard_on = false;
            Player.GetComponent<Animator>().Play("player_idle");
            Player.GetComponent<PlayerGo>().AnimationState = "player_idle";
            dialogs.GetComponent<TextTrigger>().InputText(text);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Destroy(this.gameObject);
        }
    }
}
