/*
 * A purchasable ability component, set up in the Inspector with an ordered list of levels.
 * currentLevel counts bought levels, so 0 means not bought and levels[currentLevel - 1] is the
 * active one. Its group is found among its parent objects in Awake. Its level and selection flag
 * round-trip through AbilityMemento for saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ability : MonoBehaviour
{
    [SerializeField]
    private int id;

    [SerializeField]
    private string abilityName;

    [SerializeField]
    private Sprite icon;

    [SerializeField]
    private bool isPassive;

    [SerializeField]
    private List<AbilityLevel> levels;

    /// <summary>
    /// Number of bought levels, from 0 up to levels.Count, changed only through the CurrentLevel
    /// setter.
    /// </summary>
    private int currentLevel;

    public int Id
    {
        get
        {
            return this.id;
        }
    }

    public string AbilityName
    {
        get
        {
            return this.abilityName;
        }
    }

    public Sprite Icon
    {
        get
        {
            return this.icon;
        }
    }

    public bool IsPassive
    {
        get
        {
            return this.isPassive;
        }
    }

    public GroupOfAbilities AbilityGroup { get; private set; }

    public bool IsSelected { get; set; }

    public bool IsBought
    {
        get
        {
            return this.currentLevel > 0;
        }
    }

    public int CurrentLevel
    {
        get
        {
            return this.currentLevel;
        }

        set
        {
            this.currentLevel = value;
        }
    }

    public int CurrentLevelVisual
    {
        get
        {
            return this.currentLevel;
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return this.currentLevel == this.levels.Count;
        }
    }

    /// <summary>
    /// Before purchase this returns level 1's data as a preview. With currentLevel 2 it returns
    /// levels[1].
    /// </summary>
    public AbilityLevel GetCurrentAbilityLevel()
    {
        return this.IsBought ? this.levels[this.currentLevel - 1] : this.levels[0];
    }

    /// <summary>
    /// With currentLevel 0 this is levels[0]. At max level the index equals levels.Count, so List
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public AbilityLevel GetNextAbilityLevel()
    {
        return this.levels[this.currentLevel];
    }

    public AbilityMemento GetMemento()
    {
        return new AbilityMemento
        {
            Id = this.Id,
            Level = this.CurrentLevel,
            IsSelected = this.IsSelected
        };
    }

    /// <summary>
    /// Restores only the level and the selection flag; Id stays as set in the Inspector.
    /// </summary>
    public void SetMemento(AbilityMemento memento)
    {
        this.CurrentLevel = memento.Level;
        this.IsSelected = memento.IsSelected;
    }

    /// <summary>
    /// GetComponentInParent checks this object first, then its ancestors.
    /// </summary>
    private void Awake()
    {
        this.AbilityGroup = GetComponentInParent<GroupOfAbilities>();
    }
}
