/*
 * Destroys any object tagged Can_move that physically collides with this one.
 */
using UnityEngine;

public class LaserDestroyer : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Can_move")
        {
            Destroy(collision.gameObject);
        }
    }
}
