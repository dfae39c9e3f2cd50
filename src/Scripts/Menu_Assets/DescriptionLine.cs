using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class responsible for one description line
/// </summary>
public class DescriptionLine : MonoBehaviour
{
    /// <summary>
    /// icon of an line
    /// </summary>
    [SerializeField]
    Image iconImage;

    /// <summary>
    /// text of a line
    /// </summary>
    [SerializeField]
    Text lineText;

    /// <summary>
    /// method for assigning line arguments
    /// </summary>
    /// <param name="icon">icon of the line, applied if the line has an icon image</param>
    /// <param name="text">text of the line, applied if the line has a text</param>
    public void SetLine(Sprite icon, string text)
    {
        // Either field may be absent, so a prefab can show only an icon or only text.
        if(iconImage != null)
            iconImage.sprite = icon;

        if (lineText != null)
            lineText.text = text;
    }
}
