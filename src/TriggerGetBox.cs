/*
 * Acts as a plate for Can_move objects. On entry it shows the purple sprite and, depending on
 * action, either hides obj or plays the value1 animation and clears obj's not_work flag. On exit
 * it shows the green sprite and either re-shows obj or sets not_work again.
 */
using UnityEngine;

public class TriggerGetBox : MonoBehaviour
{
    [SerializeField]
    private Sprite green_sprite;
    [SerializeField]
    private Sprite purple_sprite;
    [SerializeField]
    private GameObject obj;
    /*off_object - отключить объект
    anim_object - запустить анимацию*/
    [SerializeField]
    private string action;

    [SerializeField]
    private string value1;
    [SerializeField]
    private string value2;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Can_move")
        {
            this.GetComponent<SpriteRenderer>().sprite = purple_sprite;
            // Any other action value changes only the sprite.
            if (action == "off_object")
            {
                obj.SetActive(false);
            }
            else if (action == "anim_object")
            {
                obj.GetComponent<Animator>().Play(value1);
                obj.GetComponent<Animator>().SetBool("not_work", false);
            }
                
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any one Can_move object leaving resets the plate, even if another is still inside,
        // because entries are not counted.
        if (collision.tag == "Can_move")
        {
            this.GetComponent<SpriteRenderer>().sprite = green_sprite;
            if (action == "off_object")
            {
                obj.SetActive(true);
            }
            else if (action == "anim_object")
            {
                obj.GetComponent<Animator>().SetBool("not_work", true);
            }
        }
    }
}
