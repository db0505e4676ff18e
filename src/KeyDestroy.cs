/*
 * When the Player enters this trigger, activates both serialized objects and then destroys its own
 * GameObject.
 */
using UnityEngine;

public class KeyDestroy : MonoBehaviour
{
    [SerializeField]
    private GameObject obj1;
    [SerializeField]
    private GameObject obj2;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            obj1.SetActive(true);
            obj2.SetActive(true);
            Destroy(gameObject);
        }
    }
}
