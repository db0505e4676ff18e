/*
 * Types a warning at one character every 0.05 s. About a second after the last character,
 * Warning_off clears the text, deactivates its object and frees it for the next message. InputText
 * ignores new messages while one is still in progress.
 */
using TMPro;
using UnityEngine;

public class WarningText: MonoBehaviour
{
    [SerializeField] TextMeshProUGUI warning_text;
    private string text = "";
    private float timer;
    private int ind;
    void Update()
    {
        timer = timer + Time.deltaTime;
        if (timer > 0.05f && text != "")
        {
            SendText();
            timer = 0;
        }
    }
    public void InputText(string data)
    {
        if (text == "")
        {
            text = data;
            ind = 0;
        }
    }
    private void SendText()
    {
        if(text != "")
        {
            if (ind == text.Length)
            {
                Invoke("Warning_off", 1f);
            }
            else if (ind < text.Length)
            {
                warning_text.text += text[ind];
            }
            ind++;
        }
    }
    void Warning_off()
    {
        warning_text.text = "";
        warning_text.gameObject.SetActive(false);
        text = "";
    }
}
