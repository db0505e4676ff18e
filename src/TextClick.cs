/*
 * Sends every left mouse click to the dialogue's TextTrigger.SkipText.
 */
using UnityEngine;

public class TextClick: MonoBehaviour
{
    [SerializeField] GameObject dialogs;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        { 
            dialogs.GetComponent<TextTrigger>().SkipText();
        }
    }
}
