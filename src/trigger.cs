/*
 * Destroys the assigned platform when a Can_move object enters this trigger.
 */
using UnityEngine;

public class trigger: MonoBehaviour
{
    public GameObject platform;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Can_move")
        {
            Destroy(platform);
        }
    }
}
