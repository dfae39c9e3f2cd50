/*
 * Inspector-configured item data: id, name, sprite, color, description lines, a HeroStats
 * component and a cost multiplier. All setters are protected, so outside code only reads these
 * values while subclasses such as LegendaryItem may rewrite them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : MonoBehaviour
{
    public int ItemId
    {
        get { return itemId; }
        protected set { itemId = value; }
    }

    public string ItemName
    {
        get { return itemName; }
        protected set { itemName = value; }
    }

    public HeroStats Stats
    {
        get { return stats; }
        protected set { stats = value; }
    }

    public Sprite Sprite
    {
        get { return sprite; }
        protected set { sprite = value; }
    }

    public Color Color
    {
        get { return color; }
        protected set { color = value; }
    }

    public float CostMultiplayer
    {
        get { return costMultiplayer; }
        protected set { costMultiplayer = value; }
    }

    public List<ItemDescriptionLine> DescLines
    {
        get { return descLines; }
        protected set { descLines = value; }
    }

    [SerializeField]
    private int itemId;
    [SerializeField]
    private string itemName;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private List<ItemDescriptionLine> descLines;
    /// <summary>
    /// Holds a reference to a HeroStats component, so edits through Stats, such as LegendaryItem's,
    /// change that component itself.
    /// </summary>
    [SerializeField]
    private HeroStats stats;
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private float costMultiplayer = 1f;
}
