/*
 * Replaces the sprite on this object's UI Image with the given one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAT : MonoBehaviour {
	public void NewSpriteId(Sprite sprite)
	{
		gameObject.GetComponent<Image>().sprite = sprite;
	}
}
