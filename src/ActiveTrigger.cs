/*
 * Keeps obj active only while a collider whose GameObject has a non-trigger BoxCollider2D is
 * inside this trigger: entering activates it, leaving deactivates it.
 */
using UnityEngine;

public class ActiveTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject obj;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<BoxCollider2D>() && collision.GetComponent<BoxCollider2D>().isTrigger == false)
            obj.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<BoxCollider2D>() && collision.GetComponent<BoxCollider2D>().isTrigger == false)
            obj.SetActive(false);
    }
}
