/*
 * On scene start, plays the fader's Fader_off animation and deactivates the fader one second
 * later.
 */
using UnityEngine;

public class FadeOff : MonoBehaviour
{
    [SerializeField]
    private GameObject Fader;
    void Start()
    {
        Fader.GetComponent<Animator>().Play("Fader_off");
        Invoke("SetActiveOff", 1f);
    }
    private void SetActiveOff()
    {
        Fader.SetActive(false);
    }
    
}
