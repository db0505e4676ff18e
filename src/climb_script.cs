/*
 * Lets the player grab ledges marked by PointClimb-tagged colliders and let go of them. While
 * scanning, it casts a ray every frame from this object in the player's facing direction. Touching
 * a PointClimb snaps the player to an offset from it, zeroes velocity and gravity, disables
 * PlayerGo input and plays the hold clip. While hanging, Space jumps up with PlayerGo's jumpForce
 * and S drops down. Both restore gravity and input, and scanning resumes only after an Invoke
 * delay, so the same ledge is not detected on the very next frame.
 */
using UnityEngine;

public class climb_script: MonoBehaviour
{
    [SerializeField] GameObject player_main;
    Rigidbody2D rb;
    RaycastHit2D info_climb;
    public bool right_or_not = true;
    /// <summary>
    /// ray_flag means scanning is on, and is_stopped means the player is hanging. While hanging
    /// only is_stopped is true; after a release both stay false until Return_raycast runs.
    /// </summary>
    private bool ray_flag = true;
    bool is_stopped;
    Animator animator;
    void Start()
    {
        animator = player_main.GetComponent<Animator>();
    }
    Vector2 pos_climb;
    // Update is called once per frame
    void Update()
    {
        if (ray_flag == true)
        {
            Spawn_raycast();
        }
        else if (is_stopped == true && Input.GetKeyDown(KeyCode.Space))
        {
            rb.gravityScale = 1;
            // Space restores gravity, launches upward with the player's jumpForce and resumes
            // scanning after 0.1 s.
            rb.velocity = new Vector2(rb.velocity.x, player_main.GetComponent<PlayerGo>().jumpForce);
            player_main.GetComponent<PlayerGo>().keyboard_on = true;
            is_stopped = false;
            player_main.GetComponent<PlayerGo>().not_climb = true;
            player_main.GetComponent<PlayerGo>().ChangeAnimation("player_rise");
            Invoke("Return_raycast", 0.1f);
        }
        else if (is_stopped == true && Input.GetKeyDown(KeyCode.S))
        {
            // S restores gravity and lets the player fall; scanning waits 0.3 s before resuming.
            rb.gravityScale = 1;
            player_main.GetComponent<PlayerGo>().keyboard_on = true;
            is_stopped = false;
            player_main.GetComponent<PlayerGo>().not_climb = true;
            player_main.GetComponent<PlayerGo>().ChangeAnimation("player_rise");
            Invoke("Return_raycast", 0.3f);
        }
    }
    private void Spawn_raycast()
    {
        // Facing is reread from PlayerGo on every scan, so the ray follows the last A or D
        // direction.
        right_or_not = player_main.GetComponent<PlayerGo>().right_or_not;
        if (right_or_not == true)
        {
            Debug.DrawRay(transform.position, transform.right, Color.yellow);
            info_climb = Physics2D.Raycast(transform.position, transform.right);
        }
        else
        {
            Debug.DrawRay(transform.position, -transform.right, Color.yellow);
            info_climb = Physics2D.Raycast(transform.position, -transform.right);
        }
        if (info_climb)
        {
            // Only a hit at distance 0.01 or less counts, so this object must practically touch
            // the PointClimb collider.
            if (info_climb.transform.tag == "PointClimb" && info_climb.distance <= 0.01f)
            {
                if (is_stopped == false)
                {
                    // The player is placed 0.31 units back from the point on the facing side and
                    // 0.89 units below it; for example, a point at (5, 3) while facing right puts
                    // the player at (4.69, 2.11).
                    if (right_or_not == true)
                    {
                        pos_climb = info_climb.transform.position;
                        pos_climb.x += -0.31f;
                        pos_climb.y += -0.89f;
                    }
                    else
                    {
                        pos_climb = info_climb.transform.position;
                        pos_climb.x += 0.31f;
                        pos_climb.y += -0.89f;
                    }
                    player_main.transform.position = pos_climb;
                    rb.velocity = new Vector2(0, 0);
                    // Zero gravity and zero velocity keep the player hanging in place, and with
                    // keyboard_on false PlayerGo.Move also holds x velocity at speed_idle.
                    rb.gravityScale = 0;
                    player_main.GetComponent<PlayerGo>().keyboard_on = false;
                    is_stopped = true;
                    ray_flag = false;
                    // not_climb false stops PlayerGo's fall and landing clips from replacing the
                    // hold animation.
                    player_main.GetComponent<PlayerGo>().not_climb = false;
                    player_main.GetComponent<PlayerGo>().ChangeAnimation("player_holds_on");
                }
            }
            else if (player_main.GetComponent<PlayerGo>().not_climb == false)
            {
                rb.gravityScale = 1;
                player_main.GetComponent<PlayerGo>().keyboard_on = true;
                is_stopped = false;
                player_main.GetComponent<PlayerGo>().not_climb = true;
            }
        }
    }
    void Return_raycast()
    {
        ray_flag = true;
    }
    /// <summary>
    /// Awake runs before any Update, so rb is ready before the first scan; player_main must be
    /// assigned in the inspector.
    /// </summary>
    void Awake()
    {
        rb = player_main.GetComponent<Rigidbody2D>();
    }
}
