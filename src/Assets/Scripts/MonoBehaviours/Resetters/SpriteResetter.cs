/*
 * Restores full opacity on this object's Image and its children's Images and resets its scale to
 * one, so the sprite shows as normal again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteResetter : MonoBehaviour
{
    private List<Image> images = new List<Image>();
    private RectTransform rectTransform;

    public void ResetSprite()
    {
        foreach (Image image in images)
        {
            // Keeps each image's RGB and sets only alpha to 1.
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        }
        rectTransform.localScale = Vector3.one;
    }

    private void Awake()
    {
        images.Add(GetComponent<Image>());
        // Images are collected once in Awake, so images added later are not reset.
        images.AddRange(GetComponentsInChildren<Image>());
        rectTransform = GetComponent<RectTransform>();
    }
}
