using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Тут хранится шаблон для описания вещи. К следующему уровню, актуальному уровню и последнему
/// </summary>
public class ItemDescriptionLine : MonoBehaviour
{
    [SerializeField]
    protected Sprite lineIcon;
    [SerializeField]
    protected string langName;
    [SerializeField]
    protected List<string> lineText;

    public Sprite LineIcon
    {
        get
        {
            return lineIcon;
        }
    }

    public string LangName
    {
        get
        {
            return langName;
        }
    }

    /// <summary>
    /// This returns the serialized list itself, not a copy, so callers that change it change this
    /// component's data.
    /// </summary>
    public List<string> LineText
    {
        get
        {
            return lineText;
        }
    }
}
