/*
 * When the player touches it, sets the linked door's notRights flag to false and removes itself.
 */
using UnityEngine;

public class chip: MonoBehaviour
{
    public GameObject door;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            door.GetComponent<DoorTransition>().notRights = false;
            Destroy(gameObject);
        }
    }
}
