/*
 * One-shot helper: it pushes its own Rigidbody2D along the given transform's right axis with 100
 * times the given force, then removes itself.
 */
using UnityEngine;

public class d_Spawnforce: MonoBehaviour
{
    public void ForceSpawnObject(float spawnforse, Transform direction)
    {
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction.right * spawnforse * 100);
        Destroy(GetComponent<d_Spawnforce>());
    }
}
