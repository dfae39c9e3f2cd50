/*
 * Holds inspector-assigned references for one ability: the hero's stats, a list of ability
 * behaviours and a list of actions. Each read-only property returns the serialized field itself,
 * so callers share the same list instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class UsableAbility : MonoBehaviour
{
    [SerializeField]
    private HeroStats heroStats;

    [SerializeField]
    private List<AbilityBehaviour> abilityBehaviours;

    [SerializeField]
    private List<Action> abilityActions;
    
    public HeroStats HeroStats
    {
        get
        {
            return this.heroStats;
        }
    }
    
    public List<AbilityBehaviour> AbilityBehaviours
    {
        get
        {
            return this.abilityBehaviours;
        }
    }
    
    public List<Action> AbilityActions
    {
        get
        {
            return this.abilityActions;
        }
    }
}
