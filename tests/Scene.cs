// Scene helpers for the job tests, beside the example's Level parts that they build with.
using UnityEngine;
using Xunit;
using static Level;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Reset();
    }

    /// <summary>Holds the keys for that many frames of 0.02 s.</summary>
    public static void Run(int frames, params KeyCode[] keys)
    {
        Input.Hold(keys);
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame(0.02f);
        }
    }

    public static string State(GameObject obj) => obj.GetComponent<Animator>().state;

    /// <summary>Reads a field by name, as a host reads what the inspector shows.</summary>
    public static T Get<T>(Object target, string field) => (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);

    public static GameObject Conveyor(float x, float y, float w, int volue1, int volue2, int volue3)
    {
        GameObject conveyor = Programmable("Conveer", x, y, w, volue1, volue2, volue3);
        Child(conveyor, x - w / 2 - 0.01f, y);
        Child(conveyor, x + w / 2 + 0.01f, y);
        Holder(conveyor, RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation);
        Add<c_Conveer>(conveyor, "anim", "conveer_on", "animIdle", "conveer_idle");
        return conveyor;
    }

    public static GameObject Sensor(float x, float y, int volue1, int volue2, int volue3, string target, GameObject driven)
    {
        GameObject sensor = Box(x, y, 1, 2, true);
        sensor.AddComponent<SpriteRenderer>();
        Add<coding>(sensor, "what_is_it", "Datchik", "volue1", volue1, "volue2", volue2, "volue3", volue3);
        Add<c_Datchik>(sensor, target, driven, "DatchikOn", new Sprite("on"), "DatchikOff", new Sprite("off"));
        return sensor;
    }

    /// <summary>A pushable box kept out of the scene, for spawners to copy.</summary>
    public static GameObject CratePrefab()
    {
        GameObject prefab = EngineLoop.Prefab("crate");
        prefab.tag = "Can_move";
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<Animator>();
        return prefab;
    }

    public static SpawnerAction Spawner(GameObject obj, Transform point, bool destroyNew)
    {
        return Add<SpawnerAction>(obj, "spawnObject", CratePrefab(), "spawnpoint", point, "destroyNew", destroyNew);
    }
}
