/*
 * Flips this object every frame to face the player: x scale is -1 when the player is to its left
 * and 1 otherwise.
 */
using UnityEngine;

public class yunnaScript: MonoBehaviour
{
    [SerializeField] GameObject Player;
    void Update()
    {
        if (Player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
