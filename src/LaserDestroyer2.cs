/*
 * Sets Death on the Animator of any Can_move object that collides with this one. After 0.5 s it
 * destroys that object and sets can_fire on the gun's c_GunBox.
 */
using UnityEngine;

public class LaserDestroyer2 : MonoBehaviour
{
    private GameObject cube_for_destroy;
    public GameObject gun;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Can_move")
        {
            collision.gameObject.GetComponent<Animator>().SetBool("Death", true);
            cube_for_destroy = collision.gameObject;
            Invoke("Death", 0.5f);
        }
    }
    private void Death()
    {
        Destroy(cube_for_destroy);
        gun.GetComponent<c_GunBox>().can_fire = true;
    }
}
