/*
 * Swallows pushable boxes by switching its box collider between a solid shape and a trigger shape.
 * A Can_move object hitting the solid first_col shape turns the collider into a trigger of size
 * second_col. An object entering that trigger is destroyed and the spawner makes a replacement.
 * When a Can_move object leaves, the solid shape returns.
 */
using UnityEngine;

public class TubAction: MonoBehaviour
{
    [SerializeField] GameObject spawner;
    [SerializeField] Vector2 first_col;
    [SerializeField] Vector2 second_col;
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Can_move")
        {
            gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
            gameObject.GetComponent<BoxCollider2D>().size = second_col;
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Can_move")
        {
            Destroy(collision.gameObject);
            spawner.GetComponent<SpawnerAction>().SpawnObject();
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Can_move")
        {
            gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
            gameObject.GetComponent<BoxCollider2D>().size = first_col;
        }
    }
}
