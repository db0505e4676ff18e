/*
 * Activates the spare cube whenever a Can_move-tagged object enters this trigger.
 */
using UnityEngine;

public class SecretCubeTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject spareCube;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Can_move")
        {
            spareCube.SetActive(true);
        }
    }

}
