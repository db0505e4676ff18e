/*
 * Plays name_anim on anim_object the first time the Player enters, and plays clip through the
 * player's AudioSource when one is set; was_play blocks repeats. When value is true the object is
 * activated just before the animation plays; when false it is set inactive time_anim seconds
 * later. With OnOnlyWhenInside, leaving the trigger plays name_anim2, re-arms it, and after
 * time_anim sets the object's active state to the opposite of value.
 */
using UnityEngine;


public class TriggerAnimation : MonoBehaviour
{
    [Header("Анимированный объект")]
    public GameObject anim_object;
    [Header("Название анимации")]
    public string name_anim;
    public string name_anim2;
    public bool value;
    public float time_anim;
    private bool was_play;
    public bool OnOnlyWhenInside;

    [SerializeField]
    private GameObject Player;
    
    public AudioClip clip;
    private void OnTriggerEnter2D(Collider2D collision)
    {
       
            if (was_play == false && collision.tag == "Player")
        {
            was_play = true;
            if (value)
            {
                if (clip != null)
                    Player.GetComponent<AudioSource>().PlayOneShot(clip);
                anim_object.SetActive(value);
                anim_object.GetComponent<Animator>().Play(name_anim); 

            }
            else
            {
                if (clip != null)
                    Player.GetComponent<AudioSource>().PlayOneShot(clip);
                anim_object.GetComponent<Animator>().Play(name_anim);
                Invoke("destroy", time_anim);

            }

        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // This runs when any collider leaves, not only the Player.
        if (OnOnlyWhenInside && name_anim != "")
        {
            anim_object.GetComponent<Animator>().Play(name_anim2);
            was_play = false;
            Invoke("destroy2", time_anim);
        }
    }

    private void destroy()
    {
        anim_object.SetActive(value);
    }
    private void destroy2()
    {
        anim_object.SetActive(!value);
    }

}
