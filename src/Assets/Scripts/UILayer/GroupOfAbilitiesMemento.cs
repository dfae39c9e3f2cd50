/*
 * Plain data snapshot of a group: its name, the mementos of its abilities, and the Ids of its
 * selected abilities.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupOfAbilitiesMemento
{
    public string GroupName { get; set; }
    
    public List<AbilityMemento> Abilities { get; set; }

    public List<int> SelectedAbilities { get; set; }
    
}
