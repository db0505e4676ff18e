/*
 * When the Player enters, disables the death zone's collider, plays Fader_on and loads the scene
 * at build index 1 one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextSceneTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject Fade;
    [SerializeField]
    private GameObject DeathZone;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // Keeps the death zone from reacting during the one-second fade.
            DeathZone.GetComponent<Collider2D>().enabled = false;
            Fade.GetComponent<Animator>().Play("Fader_on");
            Invoke("ChangeScene", 1f);
        }
    }
    private void ChangeScene()
    {
        SceneManager.LoadScene(1);
    }
}
