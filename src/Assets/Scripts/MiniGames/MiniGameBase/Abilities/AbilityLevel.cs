/*
 * Serializable data for one level of an Ability, filled in the Inspector. It holds the usable
 * ability it grants, the required level, the cost, a description and a passive flag, all read-only
 * at runtime.
 */
using UnityEngine;

[System.Serializable]
public class AbilityLevel
{
    [SerializeField]
    private UsableAbility usableAbility;

    [SerializeField]
    private int requireLvl;

    [SerializeField]
    private int cost;

    [SerializeField]
    private string description;

    /// <summary>
    /// Separate from Ability.IsPassive; nothing here keeps the two flags in step.
    /// </summary>
    [SerializeField]
    private bool isPassive;

    public UsableAbility UsableAbility
    {
        get
        {
            return this.usableAbility;
        }
    }

    public int RequireLvl
    {
        get
        {
            return this.requireLvl;
        }
    }

    public int Cost
    {
        get
        {
            return this.cost;
        }
    }

    public string Description
    {
        get
        {
            return this.description;
        }
    }

    public bool IsPassive
    {
        get
        {
            return this.isPassive;
        }
    }
}
