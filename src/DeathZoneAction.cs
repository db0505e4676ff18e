/*
 * Resets whatever collides with it: a Player-tagged object is moved to the world origin, and any
 * other object is destroyed.
 */
using UnityEngine;

public class DeathZoneAction : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.transform.position = new Vector2(0, 0);
        }
        else
        {
            Destroy(collision.gameObject);
        }
    }
}
