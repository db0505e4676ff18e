/*
 * Keeps one copy of a prefab alive at spawnpoint: Update spawns a new one whenever the last one is
 * gone, and a nonzero spawnforse pushes each new copy along this object's right axis.
 */
using UnityEngine;

public class SpawnerAction: MonoBehaviour
{
    [SerializeField] GameObject spawnObject;
    [SerializeField] Transform spawnpoint;
    public float spawnforse;
    GameObject currentObject;
    [SerializeField] bool destroyNew = true;
    public bool active = true;
    public void SpawnObject()
    {
        currentObject = Instantiate(spawnObject);
        currentObject.transform.position = spawnpoint.position;
        if (spawnforse != 0)
        {
            currentObject.AddComponent<d_Spawnforce>();
            currentObject.GetComponent<d_Spawnforce>().ForceSpawnObject(spawnforse, transform);
        }
    }
    void Update()
    {
        // currentObject tracks only the newest copy, so an external SpawnObject call leaves the
        // older copy outside this check.
        if (destroyNew && currentObject == null && active)
        {
            SpawnObject();
        }
    }
}
