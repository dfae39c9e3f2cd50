/*
 * Container for one group's tiles. GroupText reads and writes the label's text directly, Group
 * links the tiles to their data group, and Abilities holds the tiles that AbilityWindowManager
 * adds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GroupOfAbilitiesUI : MonoBehaviour
{
    [SerializeField]
    private Text groupText;
    
    public GroupOfAbilities Group { get; set; }

    public string GroupText
    {
        get
        {
            return this.groupText.text;
        }

        set
        {
            this.groupText.text = value;
        }
    }

    public List<AbilityUI> Abilities
    {
        get
        {
            return this.abilities;
        }

        set
        {
            this.abilities = value;
        }
    }

    private List<AbilityUI> abilities = new List<AbilityUI>();
}
