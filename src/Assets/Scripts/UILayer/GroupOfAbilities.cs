/*
 * Holds one named group of abilities with a limit on how many may be selected at once, keeping
 * each Ability's IsSelected flag in step with the selectedAbilities list. GetMemento and
 * SetMemento convert to and from GroupOfAbilitiesMemento, matching abilities by Id.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupOfAbilities : MonoBehaviour
{
    [SerializeField]
    private string groupName;

    [SerializeField]
    private int maxSelectCount;

    [SerializeField]
    private List<Ability> abilities;
    
    [SerializeField]
    private List<Ability> selectedAbilities;

    public string GroupName
    {
        get
        {
            return this.groupName;
        }
    }
    
    public int MaxSelectCount
    {
        get
        {
            return this.maxSelectCount;
        }
    }
    
    public int CurrentSelectCount
    {
        get
        {
            return this.selectedAbilities.Count;
        }
    }
    
    public List<Ability> Abilities
    {
        get
        {
            return this.abilities;
        }
    }
    
    public List<Ability> SelectedAbilities
    {
        get
        {
            return this.selectedAbilities;
        }
    }

    /// <summary>
    /// The cap is checked before the already-selected case, so with maxSelectCount 1 and A already
    /// selected, selecting A again returns false. A cap of 0 rejects every selection.
    /// </summary>
    public bool SelectAbility(Ability ability)
    {
        if (!this.abilities.Contains(ability) || this.CurrentSelectCount == this.maxSelectCount)
        {
            return false;
        }

        // Re-selecting an ability that is already selected while under the cap returns true
        // without adding a duplicate.
        if (this.SelectedAbilities.Contains(ability))
        {
            return true;
        }

        ability.IsSelected = true;
        this.selectedAbilities.Add(ability);

        return true;
    }

    public void UnselectAbility(Ability ability)
    {
        if (!this.abilities.Contains(ability))
        {
            return;
        }
        
        ability.IsSelected = false;
        this.selectedAbilities.Remove(ability);
    }

    /// <summary>
    /// Clears every flag before emptying the list, so no ability stays marked as selected.
    /// </summary>
    public void UnselectAll()
    {
        for (int i = 0; i < this.SelectedAbilities.Count; ++i)
        {
            this.SelectedAbilities[i].IsSelected = false;
        }
        this.selectedAbilities.Clear();
    }
    
    public GroupOfAbilitiesMemento GetMemento()
    {
        List<AbilityMemento> abilityMementos = new List<AbilityMemento>();
        for (int i = 0; i < this.Abilities.Count; ++i)
        {
            abilityMementos.Add(this.Abilities[i].GetMemento());
        }

        List<int> selectedIds = new List<int>();
        for (int i = 0; i < this.SelectedAbilities.Count; ++i)
        {
            selectedIds.Add(this.SelectedAbilities[i].Id);
        }
        
        return new GroupOfAbilitiesMemento
        {
            GroupName = this.GroupName,
            Abilities = abilityMementos,
            SelectedAbilities = selectedIds
        };
    }
    
    /// <summary>
    /// Ability states are restored by matching Id, and mementos with no matching ability are
    /// skipped. Selected Ids are appended to the current list without clearing it first, and this
    /// loop does not set IsSelected.
    /// </summary>
    public void SetMemento(GroupOfAbilitiesMemento memento)
    {
        for (int i = 0; i < memento.Abilities.Count; ++i)
        {
            for (int j = 0; j < this.Abilities.Count; ++j)
            {
                if (memento.Abilities[i].Id == this.Abilities[j].Id)
                {
                    this.Abilities[j].SetMemento(memento.Abilities[i]);
                    break;
                }
            }
        }

        for (int i = 0; i < memento.SelectedAbilities.Count; ++i)
        {
            for (int j = 0; j < this.Abilities.Count; ++j)
            {
                if (memento.SelectedAbilities[i] == this.Abilities[j].Id)
                {
                    this.selectedAbilities.Add(this.Abilities[j]);
                }
            }
        }
    }
}
