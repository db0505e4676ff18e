/*
 * Vertical counterpart of c_MoveHorizont, using the same mode and action scheme read from coding.
 * volue3 picks a Player on top, a Can_move box on top or a ButtonOnFlag, and volue1 picks moving
 * along Y at volue2, switching the solid colliders off, or rotating by volue2 degrees each frame.
 * Update runs the action every frame while the mode holds and otherwise, unless OnDatchik is set,
 * calls ReturnAll. This version casts no wall rays and leaves the speed of objects on top
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class c_MoveVert : MonoBehaviour
{
    /// <summary>
    /// Set when a Player enters with its centre above the platform's centre; any Player exit clears
    /// it.
    /// </summary>
    [SerializeField]
    private bool f_Player;
    [SerializeField]
    private bool f_Box;
    /// <summary>
    /// Needed only in mode 3, where its ButtonOnFlag.ButtonState is polled every frame.
    /// </summary>
    [SerializeField]
    private GameObject ButtonObject;

    /// <summary>
    /// Child 1; its Rigidbody2D constraints are copied onto this body while moving vertically.
    /// </summary>
    private GameObject defrostY;
    private GameObject defrostRot;
    private RaycastHit2D[] bord_rays;
    private GameObject LeftPoint;
    private GameObject RightPoint;
    public bool platformOff;
    public bool moveVert;
    public bool rotate;
    public List<GameObject> getspeed = new List<GameObject>();
    public List<GameObject> forDelit = new List<GameObject>();
    /// <summary>
    /// Solid box-collider objects overlapping the trigger at any height; PlatformOn waits until
    /// none remain.
    /// </summary>
    public List<GameObject> touches = new List<GameObject>();
    public bool can_move = true;
    public float value2;
    public bool OnDatchik;
    public bool shutdown;

    /// <summary>
    /// Needs children 1 to 4 in this order or GetChild fails; index 0 is not used here.
    /// </summary>
    void Start()
    {
        defrostY = this.transform.GetChild(1).gameObject;
        defrostRot = this.transform.GetChild(2).gameObject;
        LeftPoint = this.transform.GetChild(3).gameObject;
        RightPoint = this.transform.GetChild(4).gameObject;
    }

    public void Action()
    {
        switch (this.gameObject.GetComponent<coding>().volue1)
        {
            case (1):
                MoveVertical();
                break;

            case (2):
                PlatformOff();
                break;

            case (3):
                RotateObject();
                break;
        }
    }
    //speed - -+ проверка скоростей у obj
    public void MoveVertical()
    {
        // Frees the axes that the template allows and sets velocity to (0, value2) on every active
        // frame; both sign branches assign the same vector. Example: volue2 = -3 moves the
        // platform down at 3 units per second.
        can_move = true;
        value2 = this.gameObject.GetComponent<coding>().volue2;
        this.GetComponent<Rigidbody2D>().constraints = defrostY.GetComponent<Rigidbody2D>().constraints;
        moveVert = true;
        if (value2 >= 0 && can_move)
        {
               GetComponent<Rigidbody2D>().velocity = new Vector2(0, value2);
        }
        else if (value2 < 0 && can_move)
        {
               GetComponent<Rigidbody2D>().velocity = new Vector2(0, value2);
        }
        if (can_move == false)
        {
            ReturnVert();
        }
    }

    /// <summary>
    /// Stops the platform where it is and freezes all axes; nothing moves it back to its starting
    /// position.
    /// </summary>
    private void ReturnVert()
    {
        this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        moveVert = false;
        this.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Does nothing while already off; disables only the solid BoxCollider2Ds, so the triggers keep
    /// updating touches and the flags.
    /// </summary>
    private void PlatformOff()
    {
        if (!platformOff)
        {
            platformOff = true;
            this.GetComponent<Animator>().Play("platformOff");
            for (int i = 0; i < this.GetComponents<BoxCollider2D>().Length; i++)
            {
                if (this.GetComponents<BoxCollider2D>()[i].isTrigger == false)
                {
                    this.GetComponents<BoxCollider2D>()[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs 1 s after ReturnAll queues it; if anything solid still overlaps, it does nothing and is
    /// queued again on a later frame.
    /// </summary>
    private void PlatformOn()
    {
        if (platformOff == true && touches.Count == 0)
        {
            shutdown = true;
            for (int i = 0; i < this.GetComponents<BoxCollider2D>().Length; i++)
            {
                if (this.GetComponents<BoxCollider2D>()[i].isTrigger == false)
                {
                    this.GetComponents<BoxCollider2D>()[i].enabled = true;
                }
            }
            this.GetComponent<Animator>().Play("platformOn");
            Invoke("DopOn", 0.3f);
        }
            
    }
    private void DopOn()
    {
        shutdown = false;
        platformOff = false;
    }

    /// <summary>
    /// Turns by volue2 degrees about Z on every active frame, so the angle keeps growing while the
    /// condition holds.
    /// </summary>
    private void RotateObject()
    {
        value2 = this.gameObject.GetComponent<coding>().volue2;
        this.GetComponent<Rigidbody2D>().constraints = defrostRot.GetComponent<Rigidbody2D>().constraints;
        transform.Rotate(Vector3.forward, this.gameObject.GetComponent<coding>().volue2);
        rotate = true;
    }
    private void ReturnRot()
    {
        this.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        rotate = false;
    }
    
    /// <summary>
    /// Standing is judged by centre heights at entry; no rider list is kept here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<BoxCollider2D>())
            if (collision.gameObject.GetComponent<BoxCollider2D>().isTrigger == false)
                touches.Add(collision.gameObject);

        if (collision.gameObject.tag == "Player")
        {
                if (collision.transform.position.y > this.transform.position.y)
                    f_Player = true;
        }


        if (collision.gameObject.tag == "Can_move")
        {
                if (collision.transform.position.y > this.transform.position.y)
                    f_Box = true;
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<BoxCollider2D>())
            if (collision.gameObject.GetComponent<BoxCollider2D>().isTrigger == false)
                touches.Remove(collision.gameObject);

        if (collision.gameObject.tag == "Player")
        {
            f_Player = false;
        }

        if (collision.gameObject.tag == "Can_move")
        {
            f_Box = false;
        }

    }

    /// <summary>
    /// Undoes at most one action per call, checking platformOff, then moveVert, then rotate.
    /// </summary>
    public void ReturnAll()
    {

        if (platformOff)
        {
            if (!shutdown && !IsInvoking("PlatformOn"))
                Invoke("PlatformOn", 1f);
        }
        else if (moveVert)
        {
            ReturnVert();
        }
        else if (rotate)
        {
            ReturnRot();
        }
    }

    /// <summary>
    /// A volue3 outside 1 to 3 leaves the platform as it is.
    /// </summary>
    void Update()
    {
        switch (this.gameObject.GetComponent<coding>().volue3)
        {
            case (1):
                if (f_Player)
                {
                    Action();
                }
                else 
                {
                    if(OnDatchik == false)
                        ReturnAll();
                }
                break;

            case (2):
                if (f_Box)
                {
                    Action();
                }
                else
                {
                    if (OnDatchik == false)
                        ReturnAll();
                }
                break;

            case (3):
                if (ButtonObject.GetComponent<ButtonOnFlag>().ButtonState)
                {
                    Action();
                }
                else
                {
                    if (OnDatchik == false)
                        ReturnAll();
                }
                break;
        }

    }
}
// Тег 1 - действие на игрока
// Тег 2 - действие на куб
