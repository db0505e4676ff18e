/*
 * Each frame, casts a ray from the player's lower front edge in the facing direction and looks for
 * a "Can_move" object within 0.1 units. When one is found and PlayerGo reports the player
 * grounded, Left Shift grabs it. Walking away from it while holding the key parents the object to
 * the player, makes it kinematic and cuts PlayerGo's speeds. Walking toward it pushes it as a
 * dynamic body. Losing ground or contact, or releasing the key, undoes the grab, and slowed keeps
 * the speed cut from being applied twice or undone twice.
 */
using UnityEngine;

public class move_object : MonoBehaviour
{
    
    Vector2 pos_ray;
    /// <summary>
    /// Nearest qualifying hit this frame, or an empty hit that converts to false when none
    /// qualifies.
    /// </summary>
    RaycastHit2D info_object;
    RaycastHit2D[] info_objects;
    /// <summary>
    /// Remembered grab target, kept across frames so it can be unparented and made dynamic again on
    /// release.
    /// </summary>
    RaycastHit2D last_obj;
    /// <summary>
    /// Copied from PlayerGo each frame; true casts along transform.right, false along
    /// -transform.right.
    /// </summary>
    bool right_or_not = true;
    /// <summary>
    /// True while half of base_speed is taken off PlayerGo's speeds.
    /// </summary>
    bool slowed = false;
    // Update is called once per frame
    void Update() {
        Make_ray();
    }
    public void Make_ray() {
        
        // Example: facing right from (2, 1) gives a ray origin of (2.39, 0.58).
        pos_ray = transform.position;
        right_or_not = GetComponent<PlayerGo>().right_or_not;
        if(right_or_not)
        {
            pos_ray.x +=0.39f;
            pos_ray.y -= 0.42f;
            Debug.DrawRay(pos_ray,transform.right,Color.green);
            info_objects = Physics2D.RaycastAll(pos_ray,transform.right);
            // Clears the previous frame's result so a stale hit cannot pass the grab test below.
            info_object = new RaycastHit2D();
            for(int i = 0;i<info_objects.Length;i++)
            {
                // The scan stops at the first hit beyond 0.1 units, so a hit at 0.05 can qualify
                // but one at 0.3 ends the loop.
                if(info_objects[i].distance > 0.1f){
                    break;
                }
                // The first tagged hit in range wins; closer untagged hits are skipped.
                if (info_objects[i].transform.tag == "Can_move")
                {
                    info_object = info_objects[i];
                    break;
                }
            }
        }
        else
        {
            // Mirror of the right-facing case, with the origin shifted left.
            pos_ray.x -=0.39f;
            pos_ray.y -= 0.42f;
            Debug.DrawRay(pos_ray,-transform.right,Color.green);
            info_objects = Physics2D.RaycastAll(pos_ray,-transform.right);
            info_object = new RaycastHit2D();
            for(int i = 0;i<info_objects.Length;i++)
            {
                if(info_objects[i].distance > 0.1f){
                    break;
                }
                if (info_objects[i].transform.tag == "Can_move")
                {
                    info_object = info_objects[i];
                    break;
                }
            }
        }
        
            // Grabbing and pushing need ground contact and a tagged object within 0.1 units;
            // otherwise the else branch releases everything.
            if(GetComponent<PlayerGo>()._isGrounded && info_object && info_object.transform.tag == "Can_move" && info_object.distance <= 0.1f)
            {
                // Holding the key locks jumping and rotation and remembers the hit in last_obj for
                // the later release.
                if(Input.GetKey(KeyCode.LeftShift))
                {
                    GetComponent<PlayerGo>().jumpLock = true;
                    GetComponent<PlayerGo>().hold_box = true;
                    last_obj = info_object;
                    GetComponent<PlayerGo>().block_rotate = true;
                    if(right_or_not)
                    {
                        // Facing right while moving left walks away from the object, which is a
                        // pull.
                        if(GetComponent<PlayerGo>().move_left)
                        {
                            // Parenting makes the object follow the player's transform; an object
                            // that already has a parent keeps it.
                            if (last_obj.transform.parent == null)
                            {
                                last_obj.transform.parent = transform;
                            }
                            // With base_speed 4, speed_positive drops by 2 and speed_negative
                            // rises by 2, and the restore paths reverse exactly that.
                            if(!slowed)
                            {
                                GetComponent<PlayerGo>().speed_positive -= GetComponent<PlayerGo>().base_speed/2;
                                GetComponent<PlayerGo>().speed_negative += GetComponent<PlayerGo>().base_speed/2;
                                slowed = true;
                            }
                            GetComponent<PlayerGo>().anim_run_on = false;
                            // Kinematic stops gravity and forces from moving the object while it
                            // rides with the player.
                            info_object.transform.GetComponent<Rigidbody2D>().isKinematic = true;
                            GetComponent<PlayerGo>().ChangeAnimation("player_pull");
                        }
                        else if(!GetComponent<PlayerGo>().move_left && !GetComponent<PlayerGo>().move_right)
                        {   
                            // Standing still with the key held shows the grab pose and frees the
                            // object again.
                            GetComponent<PlayerGo>().ChangeAnimation("player_start_pull");
                            info_object.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                            last_obj.transform.parent = null;
                        }
                    }
                    else
                    {
                       if(GetComponent<PlayerGo>().move_right)
                        {
                            if (last_obj.transform.parent == null)
                            {
                                last_obj.transform.parent = transform;
                            }
                            if(!slowed)
                            {
                                GetComponent<PlayerGo>().speed_positive -= GetComponent<PlayerGo>().base_speed/2;
                                GetComponent<PlayerGo>().speed_negative += GetComponent<PlayerGo>().base_speed/2;
                                slowed = true;
                            }
                            GetComponent<PlayerGo>().anim_run_on = false;
                            info_object.transform.GetComponent<Rigidbody2D>().isKinematic = true;
                            GetComponent<PlayerGo>().ChangeAnimation("player_pull");
                        }
                        else if(!GetComponent<PlayerGo>().move_left && !GetComponent<PlayerGo>().move_right)
                        {
                            GetComponent<PlayerGo>().ChangeAnimation("player_start_pull");
                            info_object.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                            last_obj.transform.parent = null;
                        }
                    } 
                }
                else if(Input.GetKeyUp(KeyCode.LeftShift))
                {
                    // GetKeyUp is true only in the release frame, where GetKey is already false,
                    // so this undoes the grab.
                    GetComponent<PlayerGo>().jumpLock = false;
                    if(slowed)
                    {
                        GetComponent<PlayerGo>().speed_positive += GetComponent<PlayerGo>().base_speed/2;
                        GetComponent<PlayerGo>().speed_negative -= GetComponent<PlayerGo>().base_speed/2;
                        slowed = false;
                    }
                    GetComponent<PlayerGo>().anim_run_on = true;
                    GetComponent<PlayerGo>().hold_box = false;
                    // last_obj converts to false when it holds no collider, so a player who never
                    // grabbed only gets rotation unlocked.
                    if(last_obj)
                    {
                        last_obj.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                        last_obj.transform.parent = null;
                        GetComponent<PlayerGo>().block_rotate = false;
                    }
                    else
                    {
                        GetComponent<PlayerGo>().block_rotate = false;
                    }
                }
            
                // Checked whether or not Left Shift is held, so moving toward the object always
                // pushes it.
                if(right_or_not)
                {
                    if(GetComponent<PlayerGo>().move_right)
                    {
                        // Pushing runs at full speed, so any pull slowdown is undone first.
                        if(slowed)
                        {
                            GetComponent<PlayerGo>().speed_positive += GetComponent<PlayerGo>().base_speed/2;
                            GetComponent<PlayerGo>().speed_negative -= GetComponent<PlayerGo>().base_speed/2;
                            slowed = false;
                        }
                        // A dynamic body lets the player's collider shove it through physics.
                        info_object.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                        GetComponent<PlayerGo>().anim_run_on = false;
                        GetComponent<PlayerGo>().ChangeAnimation("player_push");
                        return;
                    }
                }
                else
                {
                    if(GetComponent<PlayerGo>().move_left)
                    {
                        if(slowed)
                        {
                            GetComponent<PlayerGo>().speed_positive += GetComponent<PlayerGo>().base_speed/2;
                            GetComponent<PlayerGo>().speed_negative -= GetComponent<PlayerGo>().base_speed/2;
                            slowed = false;
                        }
                        info_object.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                        GetComponent<PlayerGo>().anim_run_on = false;
                        GetComponent<PlayerGo>().ChangeAnimation("player_push");
                        return;
                    }
                } 
            }
            else
            {
                // Nothing grabbable in reach or no ground: the same reset as a key release, so a
                // grab cannot outlast contact.
                GetComponent<PlayerGo>().jumpLock = false;
                if(slowed)
                {
                    GetComponent<PlayerGo>().speed_positive += GetComponent<PlayerGo>().base_speed/2;
                    GetComponent<PlayerGo>().speed_negative -= GetComponent<PlayerGo>().base_speed/2;
                    slowed = false;
                }
                GetComponent<PlayerGo>().anim_run_on = true;
                GetComponent<PlayerGo>().hold_box = false;
                if(last_obj)
                {
                    last_obj.transform.GetComponent<Rigidbody2D>().isKinematic = false;
                    last_obj.transform.parent = null;
                    GetComponent<PlayerGo>().block_rotate = false;
                }
                else
                {
                    GetComponent<PlayerGo>().block_rotate = false;
                }
            }
    }
}
