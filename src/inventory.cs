/*
 * Holds a single public coder flag on its object and has no logic of its own.
 */
using UnityEngine;

public class inventory: MonoBehaviour
{
    public bool coder;
}
