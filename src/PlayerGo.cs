/*
 * Drives the player's horizontal movement, jumping, grounding and animation. Move runs every
 * physics step: it reads A and D, sets horizontal velocity, faces the sprite and picks the run or
 * idle clip. Update casts a ray downward to set _isGrounded and choose the fall or landing clip,
 * and starts a jump on the Jump button. Other scripts steer it through public flags: keyboard_on
 * freezes input, not_climb suppresses fall clips while hanging, and block_rotate, anim_run_on and
 * hold_box gate facing and animation.
 */
using UnityEngine;

public class PlayerGo: MonoBehaviour
{
    //Main logic-object 
    private Rigidbody2D rb;
    private Animator animator;
    [SerializeField] GameObject climb_point;
    //-Hyper settings//===============================
    public float base_speed = 4.5f;
    public float speed_positive = 4.5f; //default 4.5
    public float speed_negative = -4.5f; //default -4.5
    public float speed_idle = 0;
    public float jumpForce = 6.5f; //default 6.5
    //===============================================

    public bool _isGrounded = true;
    /// <summary>
    /// Seconds since the last jump. Both another jump and the ground-based run, idle and landing
    /// clips wait until it passes 0.2 s, so the jump start clip is not overwritten at once.
    /// </summary>
    float jumpTime;
    public bool keyboard_on = true;

    //Ray Casting
    RaycastHit2D[] down_rays;
    //-------------------------------

    //if player on the ground _isGrounded=true
    Vector2 pos_down_ray;
    public bool block_rotate;
    private bool was_in_air = true;
    public bool not_climb = true;
    public bool hold_box = false;
    public bool right_or_not = true;
    public bool jumpLock;
    public string AnimationState = "player_idle";
    public bool state_idle = true;
    public bool anim_run_on = true;
    public bool move_left = false;
    public bool move_right = false;
    void Start()
    {
        base_speed = speed_positive;
    }
    void Awake() //Unity work func
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }
    private void Move() //moving player func
    {
        if (keyboard_on)
        {
            if (Input.GetKey(KeyCode.D))
            {
                if (_isGrounded && anim_run_on && jumpTime > 0.2f)
                {
                    ChangeAnimation("player_run");
                }
                // The direction flags are set before move_object.Make_ray is called; that
                // component must be on the same object.
                move_right = true;
                move_left = false;
                GetComponent<move_object>().Make_ray();
                // Only x is overwritten; keeping rb.velocity.y leaves gravity and jumps untouched.
                rb.velocity = new Vector2(speed_positive, rb.velocity.y);
                if (block_rotate == false)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    right_or_not = true;
                }
            }
            else
            if (Input.GetKey(KeyCode.A))
            {
                if (_isGrounded && anim_run_on && jumpTime > 0.2f)
                {
                    ChangeAnimation("player_run");
                }
                move_left = true;
                move_right = false;
                GetComponent<move_object>().Make_ray();
                rb.velocity = new Vector2(speed_negative, rb.velocity.y);
                if (block_rotate == false)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                    right_or_not = false;
                }
            }
            else
            {
                move_left = false;
                move_right = false;
                // Idle is not forced while hold_box is set, so the box-holding animation is left
                // alone.
                if (_isGrounded && hold_box == false && jumpTime > 0.2f)
                {
                    ChangeAnimation("player_idle");
                }
                rb.velocity = new Vector2(speed_idle, rb.velocity.y);
            }
        }
        else
        {
            move_left = false;
            move_right = false;
            // With input off, horizontal velocity is held at speed_idle every step, which stops
            // sliding during doors, dialogue and ledge holds.
            rb.velocity = new Vector2(speed_idle, rb.velocity.y);
        }
    }
    private void Jump() //jump player func
    {
        jumpTime = 0;
        // Vertical speed is set directly rather than added, so every jump starts at jumpForce
        // whatever the current fall speed.
        rb.velocity = new Vector2(rb.velocity.x, jumpForce);
        _isGrounded = false;
        ChangeAnimation("player_start_jump");
    }
    float dist_land;
    void FixedUpdate() //Unity work func
    {
        Move();
    }
    void Update() //Unity work func
    {
        // Ground checks pause while input is off, so _isGrounded keeps its last value during
        // doors, dialogue and ledge holds.
        if (keyboard_on)
        {
            Check_in_air();
        }

        jumpTime = jumpTime + Time.deltaTime;

        if (keyboard_on && _isGrounded && !jumpLock && Input.GetButtonDown("Jump") && jumpTime > 0.2f)
        {
            Jump();
        }

    }
    public void ChangeAnimation(string state)
    {
        // Skips Animator.Play for the state already recorded; code that plays clips directly must
        // update AnimationState itself, as the door and dialogue scripts do.
        if (AnimationState == state) return;
        animator.Play(state);
        AnimationState = state;
    }
    private void Check_in_air()
    {
        pos_down_ray = transform.position;
        // The ray starts 1.057 units below the object's position, and every distance below is
        // measured from that point.
        pos_down_ray.y += -1.057f;

        Debug.DrawRay(pos_down_ray, -transform.up, Color.blue);
        down_rays = Physics2D.RaycastAll(pos_down_ray, -transform.up);
        // Physics2D.RaycastAll returns hits nearest first, so the first qualifying hit decides. A
        // solid collider within 0.01 means grounded, and any hit farther than 0.01 means airborne.
        // Triggers within 0.01 are skipped. For example, a trigger at 0 and floor at 0.5 give
        // airborne with dist_land 0.5. With no hits, both values keep their previous state.
        for (int i = 0; i < down_rays.Length; i++)
        {
            if (!down_rays[i].transform.GetComponent<Collider2D>().isTrigger && down_rays[i].distance <= 0.01f)
            {
                dist_land = down_rays[i].distance;
                _isGrounded = true;
                break;
            }
            else if (down_rays[i].distance > 0.01f)
            {
                dist_land = down_rays[i].distance;
                _isGrounded = false;
                break;
            }
        }

        // Above 1 unit counts as a real fall and plays the falling clip once moving down. Between
        // 0.01 and 1 while descending, the landing clip starts early; for example, dist_land 0.5
        // with y velocity -2 plays landing. At ground level, landing plays once after any fall.
        if (dist_land > 1)
        {
            was_in_air = true;
            if (rb.velocity.y < 0 && not_climb == true)
            {
                ChangeAnimation("player_fall");
            }
        }
        else if (dist_land > 0.01f && rb.velocity.y < 0 && not_climb == true)
        {
            ChangeAnimation("player_landing");
        }
        else if (was_in_air)
        {
            ChangeAnimation("player_landing");
            was_in_air = false;
        }
    }
}
