/*
 * Types dialogue into a TextMeshPro box at one character every 0.05 s, split into pages, with a
 * portrait chosen by a three-character marker at the start of each page. InputText loads the whole
 * script and shows the box. Update calls SendText while text_go is set, and a '/' or 240 typed
 * characters pauses typing. SkipText, called on each click, first completes the current page. The
 * next click starts the following page, and once the script is used up it hides the box and hands
 * input back to the player and the CoderTrigger.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextTrigger: MonoBehaviour
{
    /// <summary>
    /// True while the current page is still being typed; SkipText uses it to tell "finish this
    /// page" from "go to the next page".
    /// </summary>
    private bool text_go;
    private string text = "";
    private float timer;
    [SerializeField] TextMeshProUGUI dialog_text;
    [SerializeField] GameObject BG;
    [SerializeField] GameObject TextClick;
    [SerializeField] GameObject Player;
    [SerializeField] Sprite AutorNone;
    [SerializeField] Sprite AutorNikita;
    [SerializeField] Sprite AutorYunna;
    [SerializeField] Sprite AutorSerafim;
    [SerializeField] GameObject coder;
    /// <summary>
    /// ind is the read position in text, and page_chars counts the characters shown on the current
    /// page.
    /// </summary>
    private int ind;
    private int page_chars;
    void Update()
    {
        timer = timer + Time.deltaTime;
        if (timer > 0.05f && text_go)
        {
            SendText();
            timer = 0;
        }
    }
    public void InputText(string data)
    {
        text = data;
        text_go = true;
        ind = 0;
        page_chars = 0;
        // A leading [N], [Y] or [S] picks the matching portrait and is skipped; anything else gets
        // the neutral portrait. For example, "[Y]Hi/Bye" sets the Y portrait and starts typing at
        // index 3.
        if (text[ind] == '[' && text[ind + 1] == 'N' && text[ind + 2] == ']')
        {
            ind += 3;
            BG.GetComponent<Image>().sprite = AutorNikita;
        }
        else if (text[ind] == '[' && text[ind + 1] == 'Y' && text[ind + 2] == ']')
        {
            ind += 3;
            BG.GetComponent<Image>().sprite = AutorYunna;
        }
        else if (text[ind] == '[' && text[ind + 1] == 'S' && text[ind + 2] == ']')
        {
            ind += 3;
            BG.GetComponent<Image>().sprite = AutorSerafim;
        }
        else
        {
            BG.GetComponent<Image>().sprite = AutorNone;
        }
        BG.GetComponent<Image>().enabled = true;
        BG.GetComponentInChildren<TextMeshProUGUI>().enabled = true;
        TextClick.SetActive(true);
    }
    private void SendText()
    {
        if (text != "")
        {            
            // At the end of the script typing stops and text is cleared, which SkipText later
            // reads as nothing left to show.
            if (ind >= text.Length)
            {
                text = "";
                text_go = false;
                return;
            }
            else
            {
                // After 240 characters the page pauses without consuming the next character, so
                // the next page resumes exactly at ind.
                if (page_chars >= 240)
                {
                    page_chars = 0;
                    text_go = false;
                    return;
                }
                // A slash ends the page and is consumed, so it is never displayed.
                if (text[ind] == '/')
                {
                    page_chars = 0;
                    text_go = false;
                    ind++;
                    return;
                }
                dialog_text.text += text[ind];
                page_chars++;
            }
            ind++;            
        }
    }
    public void SkipText()
    {
        if (text_go)
        {
            text_go = false;
            string str = "";
            // Copies the rest of the page in one go and stops after a slash, at the end of the
            // script, or when page_chars reaches 240.
            while (ind < text.Length && page_chars < 240)
            {
                if (text[ind] != '/')
                {
                    str += text[ind];
                }
                else
                {
                    ind++;
                    break;
                }
                ind++;
                page_chars++;
            }
            // If the skip reached the end, clearing text makes the next click close the box.
            if (ind == text.Length)
            {
                text = "";
            }
            dialog_text.text += str;
        }
        else
        {
            // Typing is paused and characters remain, so a new page starts: its portrait marker is
            // read at ind, the box is cleared and the page counter is reset.
            if (text != "" && ind < text.Length)
            {
                if (text[ind] == '[' && text[ind + 1] == 'N' && text[ind + 2] == ']')
                {
                    ind += 3;
                    BG.GetComponent<Image>().sprite = AutorNikita;
                }
                else if (text[ind] == '[' && text[ind + 1] == 'Y' && text[ind + 2] == ']')
                {
                    ind += 3;
                    BG.GetComponent<Image>().sprite = AutorYunna;
                }
                else if (text[ind] == '[' && text[ind + 1] == 'S' && text[ind + 2] == ']')
                {
                    ind += 3;
                    BG.GetComponent<Image>().sprite = AutorSerafim;
                }
                else
                {
                    BG.GetComponent<Image>().sprite = AutorNone;
                }
                dialog_text.text = "";
                page_chars = 0;
                text_go = true;
            }
            else
            {
                // Script finished: hide the box and the click catcher, restore player input and
                // clear the coder's needText flag.
                text = "";
                dialog_text.text = "";
                BG.GetComponent<Image>().enabled = false;
                BG.GetComponentInChildren<TextMeshProUGUI>().enabled = false;
                TextClick.SetActive(false);
                Player.GetComponent<PlayerGo>().keyboard_on = true;
                coder.GetComponent<CoderTrigger>().needText = false;
            }
        }
    }
}
