/*
 * Drives a platform whose activation mode comes from the sibling coding component: volue3 1 waits
 * for a Player on top, 2 for a Can_move box on top, 3 for a ButtonOnFlag being on. While that mode
 * holds, Update runs the volue1 action every frame: move along X at volue2, switch the solid
 * colliders off, or rotate by volue2 degrees. Otherwise, unless OnDatchik is set, ReturnAll undoes
 * whichever action is flagged. While the platform moves, riders gathered in arrayGameobj get its
 * speed once, recorded in getspeed, and lose it when they leave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class c_MoveHorizont : MonoBehaviour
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
    /// Read only in mode 3, where its ButtonOnFlag state is polled every frame.
    /// </summary>
    [SerializeField]
    private GameObject ButtonObject;


    /// <summary>
    /// Child 0; its Rigidbody2D constraints are the template copied onto this body while moving
    /// horizontally.
    /// </summary>
    private GameObject defrostX;
    private GameObject defrostRot;
    private RaycastHit2D[] bord_rays;
    private GameObject LeftPoint;
    private GameObject RightPoint;
    /// <summary>
    /// These flags record the action in effect; ReturnAll checks platformOff first, then
    /// moveHorizont, then rotate.
    /// </summary>
    public bool moveHorizont;
    public bool platformOff;
    public bool rotate;
    /// <summary>
    /// Solid box-collider objects that entered above the platform's centre; filled only when volue3
    /// is 1.
    /// </summary>
    public List<GameObject> arrayGameobj = new List<GameObject>();
    /// <summary>
    /// Objects that already received the platform's speed, so it is added once and later subtracted
    /// once.
    /// </summary>
    public List<GameObject> getspeed = new List<GameObject>();
    /// <summary>
    /// Scratch list of entries to drop from getspeed after a loop, so getspeed is not shrunk while
    /// indexed.
    /// </summary>
    public List<GameObject> forDelit = new List<GameObject>();
    /// <summary>
    /// Solid box-collider objects overlapping the trigger at any height; PlatformOn waits until
    /// none remain.
    /// </summary>
    public List<GameObject> touches = new List<GameObject>();
    public bool can_move = true;
    public float value2;
    /// <summary>
    /// When true, the current action stays in effect after the condition ends instead of being
    /// undone.
    /// </summary>
    public bool OnDatchik;
    /// <summary>
    /// True from the start of PlatformOn until DopOn runs 0.3 s later, so ReturnAll queues no
    /// second PlatformOn.
    /// </summary>
    public bool shutdown;

    /// <summary>
    /// Relies on a fixed child order: indices 0, 2, 3 and 4 must exist or GetChild fails.
    /// </summary>
    void Start()
    {
        defrostX = this.transform.GetChild(0).gameObject;
        defrostRot = this.transform.GetChild(2).gameObject;
        LeftPoint = this.transform.GetChild(3).gameObject;
        RightPoint = this.transform.GetChild(4).gameObject;
    }

    /// <summary>
    /// Dispatches on volue1: 1 moves horizontally, 2 switches the platform off, 3 rotates; other
    /// values do nothing.
    /// </summary>
    public void Action()
    {
        switch (this.gameObject.GetComponent<coding>().volue1)
        {
            case (1):
                MoveHorizontal();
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
    public void MoveHorizontal()
    {
        // Each call re-reads the speed, scans for a wall ahead, frees the axes, then syncs riders
        // and sets velocity, or undoes everything if blocked.
        value2 = this.gameObject.GetComponent<coding>().volue2;
        can_move = true;
        if (value2 >= 0)  
        {
            Debug.DrawRay(RightPoint.transform.position, this.transform.right, Color.red);
            bord_rays = Physics2D.RaycastAll(RightPoint.transform.position, this.transform.right);
        }
        else
        {
            Debug.DrawRay(LeftPoint.transform.position, -this.transform.right, Color.red);
            bord_rays = Physics2D.RaycastAll(LeftPoint.transform.position, -this.transform.right);
        }
        for (int j = 0; j < bord_rays.Length; j++)
        {
            // The scan treats hits as ordered by distance: it stops at the first hit beyond 0.1,
            // and only a solid hit nearer than 0.1 blocks. Example: a trigger at 0.05 then a wall
            // at 0.08 blocks; a first hit at 0.3 leaves can_move true.
            if (bord_rays[j].distance > 0.1f)
                break;
            if (bord_rays[j].transform.GetComponent<Collider2D>().isTrigger == false)
                if (bord_rays[j].distance < 0.1f)
                {
                    can_move = false;
                    break;
                }
        }
        moveHorizont = true;
        this.GetComponent<Rigidbody2D>().constraints = defrostX.GetComponent<Rigidbody2D>().constraints;
        // Step one gives each rider with a Rigidbody2D that is not yet in getspeed the value2
        // speed: a Player through its three PlayerGo speed fields, anything else as added x
        // velocity. Example: with value2 = 2, a resting box gets x velocity 2.
        if (value2 >= 0 && can_move)
        {
            for (int j = 0; j < arrayGameobj.Count; j++)
            {
                if (getspeed.Contains(arrayGameobj[j]) == false)
                    if (arrayGameobj[j].GetComponent<Rigidbody2D>())
                    {
                        if(arrayGameobj[j].gameObject.tag == "Player")
                        {
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_positive += value2;
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_negative += value2;
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_idle += value2;
                            getspeed.Add(arrayGameobj[j]);
                        }
                        else
                        {
                            arrayGameobj[j].GetComponent<Rigidbody2D>().velocity += new Vector2(value2, 0);
                            getspeed.Add(arrayGameobj[j]);
                        }
                    }

            }
            // Step two takes value2 back from riders that have left arrayGameobj and queues them
            // in forDelit.
            for (int j = 0; j < getspeed.Count; j++)
            {
                if (arrayGameobj.Contains(getspeed[j]) == false)
                    if (getspeed[j].tag == "Player")
                    {
                        getspeed[j].GetComponent<PlayerGo>().speed_positive -= value2;
                        getspeed[j].GetComponent<PlayerGo>().speed_negative -= value2;
                        getspeed[j].GetComponent<PlayerGo>().speed_idle -= value2;
                        forDelit.Add(getspeed[j]);
                    }
                    else
                    {
                        getspeed[j].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                        forDelit.Add(getspeed[j]);
                    }
            }
            for (int j = 0; j < forDelit.Count; j++)
            {
                getspeed.Remove(forDelit[j]);
            }
            forDelit.Clear();
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(value2, 0);
        }
        else if (value2 < 0 && can_move)
        {
            // Same bookkeeping for negative speeds; adding a negative value2 pushes riders left,
            // for example -1.5 to each speed field.
            for (int j = 0; j < arrayGameobj.Count; j++)
            {
                if (getspeed.Contains(arrayGameobj[j]) == false)
                    if (arrayGameobj[j].GetComponent<Rigidbody2D>())
                        if (arrayGameobj[j].tag == "Player")
                        {
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_positive += value2;
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_negative += value2;
                            arrayGameobj[j].GetComponent<PlayerGo>().speed_idle += value2;
                            getspeed.Add(arrayGameobj[j]);
                        }
                        else
                        {
                            arrayGameobj[j].GetComponent<Rigidbody2D>().velocity += new Vector2(value2, 0);
                            getspeed.Add(arrayGameobj[j]);
                        }
            }
            for (int j = 0; j < getspeed.Count; j++)
            {
                if (arrayGameobj.Contains(getspeed[j]) == false)
                    if (getspeed[j].tag == "Player")
                    {
                        getspeed[j].GetComponent<PlayerGo>().speed_positive -= value2;
                        getspeed[j].GetComponent<PlayerGo>().speed_negative -= value2;
                        getspeed[j].GetComponent<PlayerGo>().speed_idle -= value2;
                        forDelit.Add(getspeed[j]);
                    }
                    else
                    {
                        getspeed[j].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                        forDelit.Add(getspeed[j]);
                    }
            }
            for (int j = 0; j < forDelit.Count; j++)
            {
                getspeed.Remove(forDelit[j]);
            }
            forDelit.Clear();
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(value2, 0);
        }

        // When the platform is blocked, riders lose their speed and the platform stops and freezes
        // in the same frame.
        if (can_move == false)
        {
            ReturnHorizontal();
        }
    }

    /// <summary>
    /// Takes value2 back from every object in getspeed, empties the list, zeroes velocity and
    /// freezes all axes; both sign branches do the same. Riders still on top regain the speed on
    /// the next MoveHorizontal.
    /// </summary>
    private void ReturnHorizontal()
    {
        if (value2 >= 0)
        {
            for (int i = 0; i < getspeed.Count; i++)
            {

                if (getspeed[i].tag == "Player")
                {
                    getspeed[i].GetComponent<PlayerGo>().speed_positive -= value2;
                    getspeed[i].GetComponent<PlayerGo>().speed_negative -= value2;
                    getspeed[i].GetComponent<PlayerGo>().speed_idle -= value2;
                    forDelit.Add(getspeed[i]);
                }
                else
                {
                    getspeed[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                    forDelit.Add(getspeed[i]);
                }
            }

            for (int i = 0; i < forDelit.Count; i++)
            {
                getspeed.Remove(forDelit[i]);
            }
            forDelit.Clear();
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        else if (value2 < 0)
        {
            for (int i = 0; i < getspeed.Count; i++)
            {
                if (getspeed[i].tag == "Player")
                {
                    getspeed[i].GetComponent<PlayerGo>().speed_positive -= value2;
                    getspeed[i].GetComponent<PlayerGo>().speed_negative -= value2;
                    getspeed[i].GetComponent<PlayerGo>().speed_idle -= value2;
                    forDelit.Add(getspeed[i]);
                }
                else
                {
                    getspeed[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                    forDelit.Add(getspeed[i]);
                }
            }

            for (int i = 0; i < forDelit.Count; i++)
            {
                getspeed.Remove(forDelit[i]);
            }
            forDelit.Clear();
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        moveHorizont = false;
        this.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll; 
    }
    /// <summary>
    /// Does nothing while already off; otherwise plays platformOff and disables only the solid
    /// BoxCollider2Ds, so the triggers keep updating touches and the flags.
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
    /// Queued by ReturnAll one second after the condition ends. While anything solid still
    /// overlaps, it does nothing, and ReturnAll queues it again on a later frame.
    /// </summary>
    private void PlatformOn()
    {
        if (platformOff == true && touches.Count == 0)
        {
            // Guards the 0.3 s before DopOn, while platformOff is still true and ReturnAll would
            // otherwise queue another PlatformOn.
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
    /// Frees the axes that the rotation template allows and turns the transform by volue2 degrees
    /// about Z. It runs every active frame, so volue2 = 1 at 60 frames per second turns about 60
    /// degrees per second.
    /// </summary>
    private void RotateObject()
    {
        value2 = this.gameObject.GetComponent<coding>().volue2;
        this.GetComponent<Rigidbody2D>().constraints = defrostRot.GetComponent<Rigidbody2D>().constraints;
        transform.Rotate(Vector3.forward, this.gameObject.GetComponent<coding>().volue2);
        rotate = true;
    }
    /// <summary>
    /// Only refreezes the body; the angle reached is kept.
    /// </summary>
    private void ReturnRot()
    {
        this.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        rotate = false;
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<BoxCollider2D>())
            if (collision.gameObject.GetComponent<BoxCollider2D>().isTrigger == false)
                touches.Add(collision.gameObject);

        // Counts as standing on the platform only if its centre is above the platform's centre at
        // entry; exit clears the flag regardless.
        if (collision.gameObject.tag == "Player")
        { 
            if(collision.transform.position.y > this.transform.position.y)
                f_Player = true;
        }


        if (collision.gameObject.tag == "Can_move")
        {
            if(collision.transform.position.y > this.transform.position.y)
                f_Box = true;
        }

        // Riders are gathered only in mode 1, so in modes 2 and 3 MoveHorizontal carries no
        // objects along.
        if (this.gameObject.GetComponent<coding>().volue3 == 1)
            if(collision.transform.position.y > this.transform.position.y)
            if (collision.gameObject.GetComponent<BoxCollider2D>())
                if (!(collision.gameObject.GetComponent<BoxCollider2D>().isTrigger))
                     arrayGameobj.Add(collision.gameObject);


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
        if (this.gameObject.GetComponent<coding>().volue3 == 1)
            if (arrayGameobj.Contains(collision.gameObject))
            {
                arrayGameobj.Remove(collision.gameObject);
            }

    }
    
    /// <summary>
    /// Undoes at most one action per call. An off platform is queued to switch on after 1 s unless
    /// already queued or mid switch-on; otherwise movement, then rotation, is reset.
    /// </summary>
    public void ReturnAll()
    {

        if (platformOff)
        {
            if (!shutdown && !IsInvoking("PlatformOn"))
                Invoke("PlatformOn", 1f);
        }
        else if (moveHorizont)
        {
            ReturnHorizontal();
        }
        else if (rotate)
        {
            ReturnRot();
        }
    }

    /// <summary>
    /// Polls the mode every frame: while its condition holds, Action runs each frame; otherwise
    /// ReturnAll runs unless OnDatchik is set. A volue3 outside 1 to 3 leaves the platform as it
    /// is.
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
