/*
 * Moves objects resting on this platform in one of three modes picked by coding.volue1, and undoes
 * that motion when the trigger picked by volue3 goes off. The trigger collider fills arrayGameobj
 * with solid bodies above the platform. Each mode compares that list with its own tracking list:
 * newcomers get a horizontal speed of value2 (PlayerGo speed fields for the player, Rigidbody2D x
 * velocity for others), leavers have it taken back, and the list keeps exactly the set it has
 * changed. Each added value2 must later be subtracted by the same amount, so value2, the tracking
 * lists and the mode flags are shared state the methods rely on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class c_Conveer : MonoBehaviour
{
    /// <summary>
    /// Set when a Player-tagged collider enters the trigger above the platform's centre, and
    /// cleared when any Player-tagged collider exits. Update reads it when volue3 is 1.
    /// </summary>
    [SerializeField] private bool f_Player;
    /// <summary>
    /// Same as f_Player, but for objects tagged Can_move; Update reads it when volue3 is 2.
    /// </summary>
    [SerializeField] private bool f_Box;
    /// <summary>
    /// Supplies ButtonOnFlag.ButtonState when volue3 is 3, so it must be assigned for that mode.
    /// </summary>
    [SerializeField] private GameObject ButtonObject;
    /// <summary>
    /// Objects with a non-trigger BoxCollider2D that were above the platform's centre when they
    /// entered the trigger. Add has no duplicate check, so an object that enters twice is listed
    /// twice and needs two exits to leave.
    /// </summary>
    public List<GameObject> arrayGameobj = new List<GameObject>();
    /// <summary>
    /// Objects that ConveerMove has given value2; ReturnHorizontal empties it.
    /// </summary>
    public List<GameObject> getspeed = new List<GameObject>();
    /// <summary>
    /// Objects that MoveStand has given value2; ReturnStand empties it.
    /// </summary>
    public List<GameObject> getspeedStand = new List<GameObject>();
    /// <summary>
    /// Objects given +volue2 by MoveMulti or -volue2 by ReverseMove; MultiMove tells which sign
    /// they currently carry.
    /// </summary>
    public List<GameObject> getspeedMulti = new List<GameObject>();
    /// <summary>
    /// Staging buffer for removals. The loops walk the tracking lists by index, so removing inside
    /// them would shift later items and skip one. Every method that fills it clears it before
    /// returning.
    /// </summary>
    public List<GameObject> forDelit = new List<GameObject>();

    /// <summary>
    /// Result of ConveerMove's ray test: false means a solid collider sits within 0.1 units at the
    /// end the platform moves toward.
    /// </summary>
    public bool can_move = true;
    private RaycastHit2D[] bord_rays;
    /// <summary>
    /// Children 0, 1 and 2, cached in Start, so child order in the hierarchy matters: the rays
    /// start from the first two, and the third's Rigidbody2D constraints are copied in ConveerMove.
    /// </summary>
    private GameObject LeftPoint, RightPoint, defrostX;
    /// <summary>
    /// StandMove and MoveConveer tell ReturnAll which undo to run; MultiMove tells which sign the
    /// offsets in getspeedMulti have.
    /// </summary>
    private bool StandMove, MultiMove, MoveConveer;
    /// <summary>
    /// Set by c_Datchik while it drives this object. While it is true, Update skips ReturnAll, so
    /// the last motion stays in place.
    /// </summary>
    public bool OnDatchik;
    /// <summary>
    /// Speed last applied. The undo steps subtract this same value, so it must still equal what was
    /// added; MoveMulti, ReverseMove and both ArrClear methods rewrite it before use.
    /// </summary>
    public float value2;
    /// <summary>
    /// Animator state names: anim for the Stand and Multi motions, animIdle for rest and for
    /// ConveerMove.
    /// </summary>
    public string anim, animIdle;

    private void Start()
    {
        LeftPoint = transform.GetChild(0).gameObject;
        RightPoint = transform.GetChild(1).gameObject;
        defrostX = transform.GetChild(2).gameObject;
    }

    /// <summary>
    /// Runs the mode named by volue1: 1 carries riders while the platform stays put, 2 is the
    /// two-way Multi motion, 3 moves the platform itself. Other values do nothing. It is called
    /// every frame while triggered, so each mode re-syncs its list instead of adding again.
    /// </summary>
    public void Action()
    {
        switch (gameObject.GetComponent<coding>().volue1)
        {
            case 1:
                MoveStand();
                break;
            case 2:
                MoveMulti();
                break;
            case 3:
                ConveerMove();
                break;
        }
    }
    /// <summary>
    /// Carries riders without moving the platform. On every call, non-player bodies get their x
    /// velocity set to value2, keeping y. The player instead gets value2 added once to its three
    /// speed fields when it arrives. Example: with volue2 = 2, a box is set to x velocity 2 each
    /// frame, and a player with speed_idle 0 stays at 2 until it leaves, when the 2 is taken back.
    /// </summary>
    private void MoveStand()
    {
        value2 = gameObject.GetComponent<coding>().volue2;
        StandMove = true;
        GetComponent<Animator>().Play(anim);
        // Resets the x velocity of riders already tracked, so whatever collisions or friction
        // changed since the last frame does not carry over.
        for(int i = 0; i < getspeedStand.Count; i++)
        {
            if (getspeedStand[i].gameObject.tag != "Player")
            {
                getspeedStand[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, getspeedStand[i].GetComponent<Rigidbody2D>().velocity.y);
            }
        }
        // Newcomers: only bodies with a Rigidbody2D are tracked, and the Player branch expects a
        // PlayerGo component.
        for(int i = 0; i < arrayGameobj.Count; i++)
        {
            if(!getspeedStand.Contains(arrayGameobj[i]) && arrayGameobj[i].GetComponent<Rigidbody2D>())
            {
                if(arrayGameobj[i].gameObject.tag == "Player")
                {
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_positive += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_negative += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_idle += value2;
                    getspeedStand.Add(arrayGameobj[i].gameObject);
                }
                else
                {
                    arrayGameobj[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, arrayGameobj[i].GetComponent<Rigidbody2D>().velocity.y);
                    getspeedStand.Add(arrayGameobj[i].gameObject);
                }
            }
        }
        // Leavers: value2 is subtracted rather than set, so a box still moving at 2 ends at 0,
        // while one already slowed to 1 ends at -1.
        for(int i = 0; i < getspeedStand.Count; i++)
        {
            if (!arrayGameobj.Contains(getspeedStand[i]))
            {
                if(getspeedStand[i].tag == "Player")
                {
                    getspeedStand[i].GetComponent<PlayerGo>().speed_positive -= value2;
                    getspeedStand[i].GetComponent<PlayerGo>().speed_negative -= value2;
                    getspeedStand[i].GetComponent<PlayerGo>().speed_idle -= value2;
                    forDelit.Add(getspeedStand[i]);
                }
                else
                {
                    getspeedStand[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                    forDelit.Add(getspeedStand[i]);
                }
            }
        }
        for(int i = 0; i < forDelit.Count; i++)
        {
            getspeedStand.Remove(forDelit[i]);
        }
        forDelit.Clear();
    }
    /// <summary>
    /// Undoes every object MoveStand tracks, not only leavers. It clears StandMove, so ReturnAll
    /// runs it once per stop.
    /// </summary>
    private void ReturnStand()
    {
        GetComponent<Animator>().Play(animIdle);
        for (int i = 0; i < getspeedStand.Count; i++)
        {
            if (getspeedStand[i].tag == "Player")
            {
                getspeedStand[i].GetComponent<PlayerGo>().speed_positive -= value2;
                getspeedStand[i].GetComponent<PlayerGo>().speed_negative -= value2;
                getspeedStand[i].GetComponent<PlayerGo>().speed_idle -= value2;
                forDelit.Add(getspeedStand[i]);
            }
            else
            {
                getspeedStand[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                forDelit.Add(getspeedStand[i]);
            }
        }
        for (int i = 0; i < forDelit.Count; i++)
        {
            getspeedStand.Remove(forDelit[i]);
        }
        forDelit.Clear();
        StandMove = false;
    }
    /// <summary>
    /// Forward half of a two-way motion. While triggered, riders move at +volue2. When the trigger
    /// ends, ReturnAll calls ReverseMove, which sends them at -volue2 until the trigger comes back.
    /// </summary>
    private void MoveMulti()
    {
        GetComponent<Animator>().Play(anim);
        // On the first call after reversing, ArrClear takes back the -volue2 still applied.
        // Example: with volue2 = 3, a player at speed_idle -3 returns to 0 in ArrClear, and the
        // pass below then lifts it to 3.
        if (!MultiMove)
        {
            ArrClear();
        }
        // Read after ArrClear, because ArrClear leaves value2 negated.
        value2 = gameObject.GetComponent<coding>().volue2;
        MultiMove = true;
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (getspeedMulti[i].gameObject.tag != "Player")
            {
                getspeedMulti[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, getspeedMulti[i].GetComponent<Rigidbody2D>().velocity.y);
            }
        }
        for (int i = 0; i < arrayGameobj.Count; i++)
        {
            if (!getspeedMulti.Contains(arrayGameobj[i]) && arrayGameobj[i].GetComponent<Rigidbody2D>())
            {
                if (arrayGameobj[i].gameObject.tag == "Player")
                {
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_positive += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_negative += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_idle += value2;
                    getspeedMulti.Add(arrayGameobj[i].gameObject);
                }
                else
                {
                    arrayGameobj[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, arrayGameobj[i].GetComponent<Rigidbody2D>().velocity.y);
                    getspeedMulti.Add(arrayGameobj[i].gameObject);
                }
            }
        }
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (!arrayGameobj.Contains(getspeedMulti[i]))
            {
                if (getspeedMulti[i].tag == "Player")
                {
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_positive -= value2;
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_negative -= value2;
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_idle -= value2;
                    forDelit.Add(getspeedMulti[i]);
                }
                else
                {
                    getspeedMulti[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                    forDelit.Add(getspeedMulti[i]);
                }
            }
        }
        for (int i = 0; i < forDelit.Count; i++)
        {
            getspeedMulti.Remove(forDelit[i]);
        }
        forDelit.Clear();
    }
    /// <summary>
    /// Mirror of MoveMulti with value2 = -volue2. ReturnAll calls it every frame while volue1 is 2
    /// and OnDatchik is false, so a Multi platform keeps running in reverse rather than resting,
    /// and it plays anim, not animIdle.
    /// </summary>
    private void ReverseMove()
    {
        GetComponent<Animator>().Play(anim);
        // When coming from forward motion, ArrClearReverse first removes the +volue2 offsets.
        // MultiMove is cleared right after, so this happens once per switch.
        if (MultiMove)
        {
            ArrClearReverse();
        }
        value2 = -gameObject.GetComponent<coding>().volue2;
        MultiMove = false;
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (getspeedMulti[i].gameObject.tag != "Player")
            {
                getspeedMulti[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, getspeedMulti[i].GetComponent<Rigidbody2D>().velocity.y);
            }
        }
        for (int i = 0; i < arrayGameobj.Count; i++)
        {
            if (!getspeedMulti.Contains(arrayGameobj[i]) && arrayGameobj[i].GetComponent<Rigidbody2D>())
            {
                if (arrayGameobj[i].gameObject.tag == "Player")
                {
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_positive += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_negative += value2;
                    arrayGameobj[i].GetComponent<PlayerGo>().speed_idle += value2;
                    getspeedMulti.Add(arrayGameobj[i].gameObject);
                }
                else
                {
                    arrayGameobj[i].GetComponent<Rigidbody2D>().velocity = new Vector2(value2, arrayGameobj[i].GetComponent<Rigidbody2D>().velocity.y);
                    getspeedMulti.Add(arrayGameobj[i].gameObject);
                }
            }
        }
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (!arrayGameobj.Contains(getspeedMulti[i]))
            {
                if (getspeedMulti[i].tag == "Player")
                {
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_positive -= value2;
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_negative -= value2;
                    getspeedMulti[i].GetComponent<PlayerGo>().speed_idle -= value2;
                    forDelit.Add(getspeedMulti[i]);
                }
                else
                {
                    getspeedMulti[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                    forDelit.Add(getspeedMulti[i]);
                }
            }
        }
        for (int i = 0; i < forDelit.Count; i++)
        {
            getspeedMulti.Remove(forDelit[i]);
        }
        forDelit.Clear();
    }
    /// <summary>
    /// Undoes reverse offsets: subtracting -volue2 adds volue2 back to every tracked object, then
    /// empties getspeedMulti. This matches only while volue2 is unchanged since ReverseMove applied
    /// it, and it leaves value2 negated for the caller to overwrite.
    /// </summary>
    private void ArrClear()
    {
        value2 = -gameObject.GetComponent<coding>().volue2;
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (getspeedMulti[i].tag == "Player")
            {
                getspeedMulti[i].GetComponent<PlayerGo>().speed_positive -= value2;
                getspeedMulti[i].GetComponent<PlayerGo>().speed_negative -= value2;
                getspeedMulti[i].GetComponent<PlayerGo>().speed_idle -= value2;
                forDelit.Add(getspeedMulti[i]);
            }
            else
            {
                getspeedMulti[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                forDelit.Add(getspeedMulti[i]);
            }
        }
        for (int i = 0; i < forDelit.Count; i++)
        {
            getspeedMulti.Remove(forDelit[i]);
        }
        forDelit.Clear();
    }
    /// <summary>
    /// Counterpart of ArrClear for forward offsets: subtracts +volue2 from all of getspeedMulti and
    /// empties it.
    /// </summary>
    private void ArrClearReverse()
    {
        value2 = gameObject.GetComponent<coding>().volue2;
        for (int i = 0; i < getspeedMulti.Count; i++)
        {
            if (getspeedMulti[i].tag == "Player")
            {
                getspeedMulti[i].GetComponent<PlayerGo>().speed_positive -= value2;
                getspeedMulti[i].GetComponent<PlayerGo>().speed_negative -= value2;
                getspeedMulti[i].GetComponent<PlayerGo>().speed_idle -= value2;
                forDelit.Add(getspeedMulti[i]);
            }
            else
            {
                getspeedMulti[i].GetComponent<Rigidbody2D>().velocity -= new Vector2(value2, 0);
                forDelit.Add(getspeedMulti[i]);
            }
        }
        for (int i = 0; i < forDelit.Count; i++)
        {
            getspeedMulti.Remove(forDelit[i]);
        }
        forDelit.Clear();
    }
    /// <summary>
    /// Moves the platform itself along x at value2 and gives riders the same added speed. If a
    /// solid collider touches the end it moves toward, it stops through ReturnHorizontal instead. A
    /// volue2 of 0 or more casts right from RightPoint; a negative one casts left from LeftPoint.
    /// </summary>
    private void ConveerMove()
    {
        GetComponent<Animator>().Play(animIdle);
        value2 = gameObject.GetComponent<coding>().volue2;
        can_move = true;
        if (value2 >= 0)
        {
            Debug.DrawRay(RightPoint.transform.position, transform.right, Color.red);
            bord_rays = Physics2D.RaycastAll(RightPoint.transform.position, transform.right);
        }
        else
        {
            Debug.DrawRay(LeftPoint.transform.position, -transform.right, Color.red);
            bord_rays = Physics2D.RaycastAll(LeftPoint.transform.position, -transform.right);
        }
        // The loop stops at the first hit farther than 0.1 units, and a non-trigger hit before
        // that blocks the move. Example: a trigger hit at 0.05 and a solid one at 0.08 set
        // can_move false; a first hit at 0.3 ends the scan with can_move true. A hit at exactly
        // 0.1 neither stops nor blocks. The trigger test reads the first Collider2D on the hit
        // object.
        for (int i = 0; i < bord_rays.Length; i++)
        {
            if (bord_rays[i].distance > 0.1f)
            {
                break;
            }
            if (!bord_rays[i].transform.GetComponent<Collider2D>().isTrigger && bord_rays[i].distance < 0.1f)
            {
                can_move = false;
                break;
            }
        }
        MoveConveer = true;
        // Replaces the frozen constraints left by ReturnHorizontal with those set on defrostX's
        // Rigidbody2D, before the platform's velocity is set below.
        GetComponent<Rigidbody2D>().constraints = defrostX.GetComponent<Rigidbody2D>().constraints;
        // Both sign branches run the same code. Unlike MoveStand, non-player riders get value2
        // added to their x velocity once, on entry, rather than reset every frame.
        if (value2 >= 0 && can_move)
        {
            for (int i = 0; i < arrayGameobj.Count; i++)
            {
                if (!getspeed.Contains(arrayGameobj[i]) && arrayGameobj[i].GetComponent<Rigidbody2D>())
                {
                    if (arrayGameobj[i].gameObject.tag == "Player")
                    {
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_positive += value2;
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_negative += value2;
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_idle += value2;
                        getspeed.Add(arrayGameobj[i].gameObject);
                    }
                    else
                    {
                        arrayGameobj[i].GetComponent<Rigidbody2D>().velocity += new Vector2(value2, 0);
                        getspeed.Add(arrayGameobj[i].gameObject);
                    }
                }
            }
            for (int i = 0; i < getspeed.Count; i++)
            {
                if (!arrayGameobj.Contains(getspeed[i]))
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
            }
            for (int i = 0; i < forDelit.Count; i++)
            {
                getspeed.Remove(forDelit[i]);
            }
            forDelit.Clear();
            // The platform's own y velocity is set to zero on every call.
            GetComponent<Rigidbody2D>().velocity = new Vector2(value2, 0);
        }
        else if (value2 < 0 && can_move)
        {
            for (int i = 0; i < arrayGameobj.Count; i++)
            {
                if (!getspeed.Contains(arrayGameobj[i]) && arrayGameobj[i].GetComponent<Rigidbody2D>())
                {
                    if (arrayGameobj[i].tag == "Player")
                    {
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_positive += value2;
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_negative += value2;
                        arrayGameobj[i].GetComponent<PlayerGo>().speed_idle += value2;
                        getspeed.Add(arrayGameobj[i].gameObject);
                    }
                    else
                    {
                        arrayGameobj[i].GetComponent<Rigidbody2D>().velocity += new Vector2(value2, 0);
                        getspeed.Add(arrayGameobj[i].gameObject);
                    }
                }
            }
            for (int i = 0; i < getspeed.Count; i++)
            {
                if (!arrayGameobj.Contains(getspeed[i]))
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
            }
            for (int i = 0; i < forDelit.Count; i++)
            {
                getspeed.Remove(forDelit[i]);
            }
            forDelit.Clear();
            GetComponent<Rigidbody2D>().velocity = new Vector2(value2, 0);
        }
        // Blocked: riders are undone and the platform stops. This repeats every frame while the
        // way stays blocked, so getspeed stays empty until it clears.
        if (!can_move)
        {
            ReturnHorizontal();
        }
    }
    /// <summary>
    /// Takes value2 back from every rider, zeroes the platform's velocity, and freezes its position
    /// and rotation. It relies on value2 still holding what ConveerMove added. Because it clears
    /// MoveConveer, ReturnAll reaches it only once per stop.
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
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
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
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        MoveConveer = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }
    /// <summary>
    /// Only objects whose centre is above the platform's centre at the moment of entry count, so
    /// one that enters low and then climbs on is not listed until it re-enters. The BoxCollider2D
    /// test reads the object's first BoxCollider2D, which need not be the collider that entered.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player" && collision.transform.position.y > transform.position.y)
        {
            f_Player = true;
        }
        if(collision.gameObject.tag == "Can_move" && collision.transform.position.y > transform.position.y)
        {
            f_Box = true;
        }
        if(collision.transform.position.y > transform.position.y && collision.gameObject.GetComponent<BoxCollider2D>() && !collision.gameObject.GetComponent<BoxCollider2D>().isTrigger)
        {
            arrayGameobj.Add(collision.gameObject);
        }
    }
    /// <summary>
    /// Exit has no height test, so any Player or Can_move collider that leaves clears its flag,
    /// even one that never set it. Each exit removes only one list entry.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            f_Player = false;
        }
        if (collision.gameObject.tag == "Can_move")
        {
            f_Box = false;
        }
        if (arrayGameobj.Contains(collision.gameObject))
        {
            arrayGameobj.Remove(collision.gameObject);
        }
    }
    /// <summary>
    /// Undoes whichever mode is active, in priority order: horizontal move, then Stand, then
    /// Multi's reverse. Each undo clears its own flag, so later frames fall through; with volue1 at
    /// 2, ReverseMove runs every frame, and otherwise animIdle is replayed each frame.
    /// </summary>
    private void ReturnAll()
    {
        if (MoveConveer)
        {
            ReturnHorizontal();
            return;
        }
        if (StandMove)
        {
            ReturnStand();
            return;
        }
        if (gameObject.GetComponent<coding>().volue1 == 2)
        {
            ReverseMove();
            return;
        }
        GetComponent<Animator>().Play(animIdle);
    }
    /// <summary>
    /// volue3 picks the trigger: 1 is the player on top, 2 is a Can_move box on top, 3 is
    /// ButtonObject's ButtonState. While triggered, Action runs every frame; when not triggered and
    /// not held by OnDatchik, ReturnAll runs. Any other volue3 does nothing here, leaving control
    /// to outside callers such as c_Datchik.
    /// </summary>
    private void Update()
    {
        switch (gameObject.GetComponent<coding>().volue3)
        {
            case 1:
                if (f_Player)
                {
                    Action();
                    break;
                }
                if (!OnDatchik)
                {
                    ReturnAll();
                    break;
                }
                break;
            case 2:
                if (f_Box)
                {
                    Action();
                    break;
                }
                if (!OnDatchik)
                {
                    ReturnAll();
                    break;
                }
                break;
            case 3:
                if (ButtonObject.GetComponent<ButtonOnFlag>().ButtonState)
                {
                    Action();
                    break;
                }
                if (!OnDatchik)
                {
                    ReturnAll();
                    break;
                }
                break;
        }
    }
}
