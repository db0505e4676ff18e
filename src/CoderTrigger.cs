/*
 * Runs a coder device that the player takes out with F, places beside the player, and uses on
 * objects that carry a `coding` component. Pressing F while grounded turns off keyboard input and
 * plays an animation; `set_pos` then moves this object next to the player 0.3 s later. Touching a
 * `coding` object either runs `DoorScript` a second later or opens `coderUI` showing that object's
 * three values as sprites and text. The `GetId...` methods write the player's UI choices back into
 * `CodeObj`. Escape, the one-second timeout and `DoorScript` all end in `ReturnEverything`, whose
 * delayed `ReturnMove` turns input back on unless `needText` is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoderTrigger : MonoBehaviour
{
    [SerializeField] GameObject Player;
    [SerializeField] GameObject warning;
    [SerializeField] GameObject coderUI;
    [SerializeField] GameObject dialogs;
    [SerializeField] AudioClip deniedClip;
    [SerializeField] AudioClip accessClip;

    [SerializeField] GameObject UI_Volue1;
    [SerializeField] TMP_InputField UI_Volue2;
    [SerializeField] GameObject UI_Volue3;


    [SerializeField] Sprite s_MoveHorizontal;
    [SerializeField] Sprite s_MoveVertical;
    [SerializeField] Sprite s_MoveZ;

    [SerializeField] Sprite s_Rotate;
    [SerializeField] Sprite s_Shot;
    [SerializeField] Sprite s_Gun;

    [SerializeField] Sprite s_Platform;
    [SerializeField] Sprite s_Conveer;

    [SerializeField] Sprite s_BoxInput;

    [SerializeField] Sprite s_ConveerMove1;
    [SerializeField] Sprite s_ConveerMove2;


    [SerializeField] Sprite s_OnPlayer;
    [SerializeField] Sprite s_OnBox;
    [SerializeField] Sprite s_OnButton;

    [SerializeField] Sprite s_OnDatchik;
    [SerializeField] Sprite s_OnBoxZone;

    [SerializeField] GameObject PlatformMoveHorizontalPacket;
    [SerializeField] GameObject PlatformMoveVerticalPacket;
    [SerializeField] GameObject GunPacket;
    [SerializeField] GameObject DatchikPacket;
    [SerializeField] GameObject ConveerPacket;





    /// <summary>
    /// World position the device jumps back to in `ReturnEverything`; it rests there between uses.
    /// </summary>
    public Vector2 start_coord;
    Vector2 pos;
    /// <summary>
    /// Set when a `coding` object is touched and cleared by `ReturnMove` or trigger exit. While it
    /// is true, other `coding` objects are ignored and Escape is active.
    /// </summary>
    bool is_coding = false;

    GameObject DoorGameObject;

    /// <summary>
    /// False from the F press until `ReturnMove`. Together with `timer`, it drives the automatic
    /// return in `Update`.
    /// </summary>
    bool norm_state = true;

    /// <summary>
    /// Seconds since the last F press, reset to zero on each press.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Object being edited. The `GetId...` methods need it set, which holds only between
    /// `OnTriggerEnter2D` and `OnTriggerExit2D`.
    /// </summary>
    public GameObject CodeObj;

    /// <summary>
    /// Set to true only by `DoorScript` for doors with text, and never reset in this class. While
    /// true, `ReturnMove` and `OnTriggerExit2D` leave `keyboard_on` off.
    /// </summary>
    public bool needText = false;

    private void Update()
    {
        // Escape works only while a `coding` object is engaged; it hides the panel and starts the
        // return.
        if (is_coding && Input.GetKeyDown(KeyCode.Escape))
        {
            coderUI.SetActive(false);
            ReturnEverything();
        }

        timer += Time.deltaTime;
        // Works only when the player is grounded. Pressing F again restarts the timer and places
        // the device again.
        if (Player.GetComponent<PlayerGo>()._isGrounded && Input.GetKeyDown(KeyCode.F))
        {
            timer = 0;
            norm_state = false;
            Player.GetComponent<PlayerGo>().keyboard_on = false;
            Player.GetComponent<Animator>().Play("coder_get");
            Player.GetComponent<PlayerGo>().AnimationState = "coder_get";
            // The 0.3 s delay lets `coder_get` play before the device moves beside the player.
            Invoke("set_pos", 0.3f);
        }

        // Returns the device if a second passes after F with no `coding` object engaged. The
        // `IsInvoking` check stops this from firing every frame while `ReturnMove` is pending.
        // Example: F at timer 0 and nothing touched gives `ReturnEverything` once timer passes 1;
        // about 0.3 s later `norm_state` is true and the check stops.
        if (norm_state == false && timer > 1 && is_coding == false && !IsInvoking("ReturnMove"))
        {
            ReturnEverything();
        }
    }
    private void set_pos() // Вставка кодирующей клавиатуры в слоты персонажа
    {
        // The device goes 0.38 units toward the facing side and 0.43 down. A player at (2, 1)
        // facing right puts it at (2.38, 0.57); facing left puts it at (1.62, 0.57).
        if (Player.GetComponent<PlayerGo>().right_or_not)
        {
            pos = Player.transform.position;
            pos.x += 0.38f;
            pos.y += -0.43f;
            transform.position = pos;
        }
        else
        {
            pos = Player.transform.position;
            pos.x -= 0.38f;
            pos.y += -0.43f;
            transform.position = pos;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) // Сработывание при взаимодействии с препятсятвием
    {
        // The `is_coding` guard means only the first `coding` object touched counts until release.
        // All five packets are hidden first, so only the one matching the object's type ends up
        // shown.
        if (is_coding == false && collision.gameObject.GetComponent<coding>())
        {
            GunPacket.SetActive(false);
            PlatformMoveHorizontalPacket.SetActive(false);
            PlatformMoveVerticalPacket.SetActive(false);
            DatchikPacket.SetActive(false);
            ConveerPacket.SetActive(false);
            CodeObj = collision.gameObject;
            is_coding = true;

            // Doors open no panel; `DoorScript` runs one second later on the stored
            // `DoorGameObject`. For a `what_is_it` value matched by no branch, `is_coding` and
            // `CodeObj` are still set but no panel appears.
            if (collision.gameObject.GetComponent<coding>().what_is_it == "Door")
            {
                DoorGameObject = collision.gameObject;
                Invoke("DoorScript", 1);
            }
            else if (collision.gameObject.GetComponent<coding>().what_is_it == "MovePlatformHorizontal")
            {
                PlatformMoveHorizontalPacket.SetActive(true);
                // `volue2` is shown as editable text. `volue1` and `volue3` values 1 to 3 pick
                // sprites; any other value leaves whatever sprite was shown before. Example:
                // `volue1` 2 and `volue3` 3 show `s_MoveZ` and `s_OnButton`.
                UI_Volue2.text = collision.gameObject.GetComponent<coding>().volue2.ToString();
                if (collision.gameObject.GetComponent<coding>().volue1 == 1)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_MoveHorizontal;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 2)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_MoveZ;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 3)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Rotate;
                }

                if (collision.gameObject.GetComponent<coding>().volue3 == 1)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnPlayer;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 2)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnBox;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 3)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnButton;
                }

                coderUI.SetActive(true);
            }

            else if (collision.gameObject.GetComponent<coding>().what_is_it == "MovePlatformVertical")
            {
                PlatformMoveVerticalPacket.SetActive(true);
                UI_Volue2.text = collision.gameObject.GetComponent<coding>().volue2.ToString();

                if (collision.gameObject.GetComponent<coding>().volue1 == 1)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_MoveVertical;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 2)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_MoveZ;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 3)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Rotate;
                }

                if (collision.gameObject.GetComponent<coding>().volue3 == 1)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnPlayer;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 2)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnBox;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 3)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnButton;
                }

                coderUI.SetActive(true);
            }
            else if (collision.gameObject.GetComponent<coding>().what_is_it == "Gun")
            {
                GunPacket.SetActive(true);
                UI_Volue2.text = collision.gameObject.GetComponent<coding>().volue2.ToString();

                if (collision.gameObject.GetComponent<coding>().volue1 == 1)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Shot;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 2)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Rotate;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 3)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_BoxInput;
                }

                // Guns use a different trigger set from the other branches: 1 is `s_OnBoxZone`, 2
                // is `s_OnDatchik`, 3 is `s_OnButton`.
                if (collision.gameObject.GetComponent<coding>().volue3 == 1)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnBoxZone;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 2)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnDatchik;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 3)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnButton;
                }

                coderUI.SetActive(true);
            }
            else if (collision.gameObject.GetComponent<coding>().what_is_it == "Datchik")
            {
                DatchikPacket.SetActive(true);
                UI_Volue2.text = collision.gameObject.GetComponent<coding>().volue2.ToString();
                // For "Datchik", `volue1` chooses among the gun, conveyor and platform sprites
                // rather than a movement.
                if (collision.gameObject.GetComponent<coding>().volue1 == 1)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Gun;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 2)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Conveer;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 3)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_Platform;
                }

                if (collision.gameObject.GetComponent<coding>().volue3 == 1)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnPlayer;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 2)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnBox;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 3)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnButton;
                }

                coderUI.SetActive(true);
            }

            else if (collision.gameObject.GetComponent<coding>().what_is_it == "Conveer")
            {
                ConveerPacket.SetActive(true);
                UI_Volue2.text = collision.gameObject.GetComponent<coding>().volue2.ToString();

                if (collision.gameObject.GetComponent<coding>().volue1 == 1)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_ConveerMove1;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 2)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_ConveerMove2;
                }
                else if (collision.gameObject.GetComponent<coding>().volue1 == 3)
                {
                    UI_Volue1.GetComponent<Image>().sprite = s_MoveHorizontal;
                }

                if (collision.gameObject.GetComponent<coding>().volue3 == 1)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnPlayer;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 2)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnBox;
                }
                else if (collision.gameObject.GetComponent<coding>().volue3 == 3)
                {
                    UI_Volue3.GetComponent<Image>().sprite = s_OnButton;
                }

                coderUI.SetActive(true);
            }
        }
    }

    public void GetIdActionCodeObject(int id)
    {
        // Writes the id with no range check and does not refresh the `UI_Volue1` sprite.
        CodeObj.GetComponent<coding>().volue1 = id;
    }
    public void GetIdTriggerCodeObject(int id)
    {
        CodeObj.GetComponent<coding>().volue3 = id;
    }
    /// <summary>
    /// Takes only integers strictly between -10 and 10, that is -9 to 9. "12" clears the field and
    /// keeps the old `volue2`. Empty or non-numeric text makes `int.Parse` throw, which the catch
    /// turns into a cleared field.
    /// </summary>
    public void GetIdSettingCodeObject()
    {
        try 
        {
            if (int.Parse(UI_Volue2.text) > -10 && int.Parse(UI_Volue2.text) < 10)
            {
                CodeObj.GetComponent<coding>().volue2 = int.Parse(UI_Volue2.text);
            }
            else
            {
                UI_Volue2.text = "";
            }
        }

        catch
        {
            UI_Volue2.text = "";
        }
    }

    private void OnTriggerExit2D(Collider2D collision) // Сработывание при не взаимодействии с препятсятвием
    {
        // Releases the object and hides the panel but does not move the device back. Because
        // `norm_state` stays false and `timer` is usually past 1 by then, `Update` calls
        // `ReturnEverything` on a following frame.
        if (collision.gameObject.GetComponent<coding>())
        {
            CodeObj = null;
            if (!needText)
            {
                Player.GetComponent<PlayerGo>().keyboard_on = true;
            }
            
            is_coding = false;
            
            
            coderUI.SetActive(false);
        }
    }

    void DoorScript() // Обработка пакета активации дверей
    {
        // The door's two flags give three outcomes: unlock, deny, or already open. Every
        // combination of `isLocked` and `notRights` reaches one of them.
        if (DoorGameObject.GetComponent<DoorTransition>().isLocked && !DoorGameObject.GetComponent<DoorTransition>().notRights) // Дверь успешно открыта на данных уровне прав Coder'a
        {
            // The unlock, message and access sound all happen only when no warning is showing. If
            // a warning is already visible, the door stays locked this time.
            if (warning.activeSelf == false)
            {
                DoorGameObject.GetComponent<DoorTransition>().isLocked = false;
                warning.SetActive(true);
                warning.GetComponent<WarningText>().InputText("Дверь успешно открыта");
                Player.GetComponent<AudioSource>().PlayOneShot(accessClip);
            }
            ReturnEverything();
        }
        else if (DoorGameObject.GetComponent<DoorTransition>().isLocked && DoorGameObject.GetComponent<DoorTransition>().notRights) // Дверь закрыта на данных уровне прав Coder'a
        {

            // Destroys the door's `trig` and sets `needText`, so input stays off after the return
            // while the dialog text from the door plays.
            if (DoorGameObject.GetComponent<DoorTransition>().needText)
            {
                needText = true;
                Destroy(DoorGameObject.GetComponent<DoorTransition>().trig);
                Player.GetComponent<PlayerGo>().keyboard_on = false;
                Player.GetComponent<Animator>().Play("player_idle");
                Player.GetComponent<PlayerGo>().AnimationState = "player_idle";
                dialogs.GetComponent<TextTrigger>().InputText(DoorGameObject.GetComponent<DoorTransition>().text);
            }
                        
            // Same rule as the unlock branch: the denied message and sound appear only if no
            // warning is on screen.
            if (warning.activeSelf == false)
            {
                warning.SetActive(true);
                warning.GetComponent<WarningText>().InputText("Не хватает прав доступа");
                Player.GetComponent<AudioSource>().PlayOneShot(deniedClip);
            }
            ReturnEverything();
        }
        else if (DoorGameObject.GetComponent<DoorTransition>().isLocked == false) // Дверь уже открыта
        {
            ReturnEverything();
        }
    }

    void ReturnEverything() // Обработка удаленения пакета с персонажа
    {
        // The device jumps to `start_coord` at once while the put-back animation plays. The state
        // reset waits 0.3 s in `ReturnMove`.
        Player.GetComponent<Animator>().Play("coder_put_back");
        transform.position = start_coord;
        Invoke("ReturnMove", 0.3f);
    }

    void ReturnMove()
    {
        // Clearing `is_coding` lets the next touch register, and resetting `norm_state` ends the
        // timeout check in `Update`.
        is_coding = false;
        norm_state = true;
        // `keyboard_on` stays off after a door dialog has set `needText`.
        if (!needText)
        {
            Player.GetComponent<PlayerGo>().keyboard_on = true;
        }   
    }
}
