/*
 * Gun with three actions picked by coding.volue1: fire a spawned object, rotate its parent, or
 * open up to collect a box. can_fire marks it as loaded: a shot empties it, and a Can_move object
 * entering the trigger while it is empty is destroyed, reloads it and restores the normal collider
 * shape. Update polls the button only when volue3 is 3; otherwise Action comes from outside, as
 * c_Datchik calls it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class c_GunBox : MonoBehaviour
{
    [SerializeField] private GameObject ButtonObject;
    [SerializeField] private GameObject DutchikObject;
    [SerializeField] private GameObject BoxZoneObject;
    /// <summary>
    /// Shapes for the first BoxCollider2D: norm while idle, get while collecting. Indexes 0 and 1
    /// follow the component order on the object.
    /// </summary>
    private Vector2 normOffset = new Vector2(-0.639328f, -0.1009464f), normSize = new Vector2(2.908844f, 1.671551f);
    private Vector2 getOffset = new Vector2(-1.15815f, -0.1009464f), getSize = new Vector2(1.871201f, 1.671551f);

    public bool can_fire;

    public void Action()
    {
        switch (gameObject.GetComponent<coding>().volue1)
        {
            case 1:
                ShotObject();
                break;
            case 2:
                RotateObject();
                break;
            case 3:
                GetObject();
                break;
        }
    }
    private void ShotObject()
    {
        // Action may run every frame, but this check allows one shot per reload.
        if (can_fire)
        {
            can_fire = false;
            GetComponent<Animator>().Play("GunShot");
            GetComponent<SpawnerAction>().spawnforse = gameObject.GetComponent<coding>().volue2;
            GetComponent<SpawnerAction>().SpawnObject();
        }
    }
    private void RotateObject()
    {
        // Turns volue2 degrees about z per call. Called every frame while triggered, so the turn
        // speed depends on frame rate.
        transform.parent.Rotate(Vector3.forward, gameObject.GetComponent<coding>().volue2);
    }
    private void GetObject()
    {
        if (!can_fire)
        {
            GetComponents<BoxCollider2D>()[0].offset = getOffset;
            GetComponents<BoxCollider2D>()[0].size = getSize;
            GetComponents<BoxCollider2D>()[1].enabled = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // This runs whatever volue1 is, so an empty gun in any mode takes a Can_move object that
        // touches its trigger.
        if (!can_fire && collision.tag == "Can_move")
        {
            Destroy(collision.gameObject);
            can_fire = true;
            GetComponents<BoxCollider2D>()[0].offset = normOffset;
            GetComponents<BoxCollider2D>()[0].size = normSize;
            GetComponents<BoxCollider2D>()[1].enabled = false;
        }
    }
    private void Update()
    {
        switch (gameObject.GetComponent<coding>().volue3)
        {
            case 1:
            case 2:
                break;
            case 3:
                if (ButtonObject.GetComponent<ButtonOnFlag>().ButtonState)
                {
                    Action();
                }
                break;
        }
    }
}
