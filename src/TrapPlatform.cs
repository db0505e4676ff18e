/*
 * After the Player touches the platform, it waits delay seconds, plays a clip and the Lag
 * animation, and then disables its collider for 0.4 s before restoring it.
 */
using UnityEngine;

public class TrapPlatform : MonoBehaviour
{
    public float delay;
    /// <summary>
    /// Blocks further Trap scheduling until Normal runs.
    /// </summary>
    private bool lagging;
    [SerializeField]
    private GameObject Player;
    public AudioClip clip;
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag == "Player" && lagging == false)
        {
            lagging = true;
            Invoke("Trap", delay);
        }
    }
    void Trap()
    {
        Player.GetComponent<AudioSource>().PlayOneShot(clip);
        this.GetComponent<Animator>().Play("Lag");
        this.GetComponent<Collider2D>().enabled = false;
        Invoke("Normal", 0.4f);
    }
    void Normal()
    {
        lagging = false;
        this.GetComponent<Collider2D>().enabled = true;
    }
}
