// Small scene helpers for the job tests: they build objects through the stand-in's host members.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Reset();
    }

    /// <summary>A game object at (x, y) with a w x h box collider (none when w is 0).</summary>
    public static GameObject Box(float x, float y, float w = 1, float h = 1, bool trigger = false, string tag = "Untagged")
    {
        var obj = new GameObject(tag) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        if (w > 0)
        {
            BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(w, h);
            collider.isTrigger = trigger;
        }
        return obj;
    }

    /// <summary>A pushable box: tagged Can_move, with a body, an animator and a sprite.</summary>
    public static GameObject Crate(float x, float y)
    {
        GameObject crate = Box(x, y, 1, 1, false, "Can_move");
        crate.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        crate.AddComponent<Animator>();
        crate.AddComponent<SpriteRenderer>();
        return crate;
    }

    /// <summary>The player as jobs.md describes it, standing on a floor whose top is y - 1.</summary>
    public static GameObject Player(float x, float y)
    {
        GameObject player = Box(x, y, 0.7f, 2, false, "Player");
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<PlayerGo>();
        player.AddComponent<move_object>();
        player.AddComponent<inventory>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        return player;
    }

    public static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        T component = obj.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineLoop.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    public static GameObject Child(GameObject parent, float x, float y, float w = 0, float h = 0)
    {
        GameObject child = Box(x, y, w, h);
        child.transform.parent = parent.transform;
        return child;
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
}
