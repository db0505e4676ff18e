/*
 * Three integer settings read by the platform scripts: volue1 the action, volue2 its amount,
 * volue3 the mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class coding : MonoBehaviour
{
    public int volue1, volue2, volue3;
    public string what_is_it = "";
} 
