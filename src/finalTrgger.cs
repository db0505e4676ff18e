/*
 * Activates the assigned spr object when the player enters this trigger.
 */
using UnityEngine;

public class finalTrgger: MonoBehaviour
{
    public GameObject spr;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            spr.SetActive(true);
        }
    }
}
