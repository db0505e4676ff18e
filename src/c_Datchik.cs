/*
 * Switch that drives one linked object. While its trigger, chosen by coding.volue3, is on, it
 * shows DatchikOn and calls Action each frame on a c_GunBox, c_Conveer or platform picked by
 * volue1. While the trigger is off, it shows DatchikOff; once volue2 seconds have passed since the
 * last activation, it releases the OnDatchik hold it placed on the target. Every activation resets
 * timer, and Update advances it by frame time.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class c_Datchik : MonoBehaviour
{
    [SerializeField] private bool f_Player;
    [SerializeField] private bool f_Box;
    [SerializeField] private GameObject ButtonObject;
    [SerializeField] private GameObject gun, conveer, platform;
    [SerializeField] private Sprite DatchikOn, DatchikOff;
    private bool GunActive, ConveerActive, PlatformActive;
    /// <summary>
    /// Seconds since the last Active call. Example: with volue2 = 1.5, a held conveyor keeps its
    /// motion for 1.5 s after the trigger ends.
    /// </summary>
    private float timer;

    public void Action()
    {
        GetComponent<SpriteRenderer>().sprite = DatchikOn;
        switch (gameObject.GetComponent<coding>().volue1)
        {
            case 1:
                ActiveGun();
                break;
            case 2:
                ActiveConveer();
                break;
            case 3:
                ActivePlatform();
                break;
        }
    }
    private void ActiveGun()
    {
        timer = 0;
        GunActive = true;
        gun.GetComponent<c_GunBox>().Action();
    }
    /// <summary>
    /// OnDatchik is set first, so the conveyor's own Update does not return it to rest while this
    /// switch holds it.
    /// </summary>
    private void ActiveConveer()
    {
        timer = 0;
        ConveerActive = true;
        conveer.GetComponent<c_Conveer>().OnDatchik = true;
        conveer.GetComponent<c_Conveer>().Action();
    }
    /// <summary>
    /// c_MoveHorizont is tried first, and c_MoveVert only if that is missing or shut down.
    /// PlatformActive is set even when neither runs, so the release step still fires later.
    /// </summary>
    private void ActivePlatform()
    {
        timer = 0;
        PlatformActive = true;
        if (platform.GetComponent<c_MoveHorizont>() && !platform.GetComponent<c_MoveHorizont>().shutdown)
        {
            platform.GetComponent<c_MoveHorizont>().OnDatchik = true;
            platform.GetComponent<c_MoveHorizont>().Action();
        }
        else if (platform.GetComponent<c_MoveVert>() && !platform.GetComponent<c_MoveVert>().shutdown)
        {
            platform.GetComponent<c_MoveVert>().OnDatchik = true;
            platform.GetComponent<c_MoveVert>().Action();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            f_Player = true;
        }
        if(collision.gameObject.tag == "Can_move")
        {
            f_Box = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            f_Player = false;
        }
        if (collision.gameObject.tag == "Can_move")
        {
            f_Box = false;
        }
    }
    private void ReturnAll()
    {
        GetComponent<SpriteRenderer>().sprite = DatchikOff;
        // Only one flag is cleared per call, checked in gun, conveyor, platform order. The gun has
        // no hold to release, and the platform release ignores shutdown.
        if (GunActive && timer >= gameObject.GetComponent<coding>().volue2)
        {
            GunActive = false;
        }
        else if (ConveerActive && timer >= gameObject.GetComponent<coding>().volue2)
        {
            ConveerActive = false;
            conveer.GetComponent<c_Conveer>().OnDatchik = false;
        }
        else if (PlatformActive && timer >= gameObject.GetComponent<coding>().volue2)
        {
            PlatformActive = false;
            if (platform.GetComponent<c_MoveHorizont>())
            {
                platform.GetComponent<c_MoveHorizont>().OnDatchik = false;
            }
            else if (platform.GetComponent<c_MoveVert>())
            {
                platform.GetComponent<c_MoveVert>().OnDatchik = false;
            }
        }
    }
    private void Update()
    {
        timer += Time.deltaTime;
        switch (gameObject.GetComponent<coding>().volue3)
        {
            case 1:
                if (f_Player)
                {
                    Action();
                    break;
                }
                ReturnAll();
                break;
            case 2:
                if (f_Box)
                {
                    Action();
                    break;
                }
                ReturnAll();
                break;
            case 3:
                if (ButtonObject.GetComponent<ButtonOnFlag>().ButtonState)
                {
                    Action();
                    break;
                }
                ReturnAll();
                break;
        }
    }
}
