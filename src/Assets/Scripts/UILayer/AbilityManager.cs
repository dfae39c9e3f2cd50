/*
 * Persistent hub over the ability groups set in the Inspector. It collects the selected abilities
 * that are bought, and it saves after every selection or purchase change. Awake keeps it across
 * scene loads and finds the DataManager. Start then either seeds an empty AbilityManagerMemento
 * and saves it, or restores each group from the saved memento by group name. Saving gathers one
 * memento per group into the save data and calls DataManager.SaveData.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityManager : MonoBehaviour
{
    [SerializeField]
    private List<GroupOfAbilities> groupOfAbilities;

    private DataManager dataManager;

    public List<GroupOfAbilities> GroupOfAbilities
    {
        get
        {
            return this.groupOfAbilities;
        }
    }

    /// <summary>
    /// Selected but unbought abilities (level 0) are left out, so a group whose selections are all
    /// unbought adds nothing.
    /// </summary>
    public List<Ability> GetActiveAbilities()
    {
        List<Ability> activeAbilities = new List<Ability>();
        for (int i = 0; i < this.groupOfAbilities.Count; ++i)
        {
            for (int j = 0; j < this.groupOfAbilities[i].SelectedAbilities.Count; ++j)
            {
                if (this.groupOfAbilities[i].SelectedAbilities[j].IsBought)
                {
                    activeAbilities.Add(this.groupOfAbilities[i].SelectedAbilities[j]);
                }
            }
        }

        return activeAbilities;
    }

    public bool SelectAbility(Ability ability)
    {
        bool result = ability.AbilityGroup.SelectAbility(ability);
        this.SaveMemento();

        return result;
    }

    public void UnselectAbility(Ability ability)
    {
        ability.AbilityGroup.UnselectAbility(ability);
        this.SaveMemento();
    }

    public void UnselectAll(GroupOfAbilities group)
    {
        group.UnselectAll();
        this.SaveMemento();
    }

    /// <summary>
    /// Raises the level by one and selects the ability at once; the group's SelectAbility result is
    /// not returned to the caller.
    /// </summary>
    public void BuyAbility(Ability ability)
    {
        ability.CurrentLevel++;
        ability.AbilityGroup.SelectAbility(ability);
        this.SaveMemento();
    }

    #region Memento

    /// <summary>
    /// Replaces the whole Groups list instead of merging it, then writes the save.
    /// </summary>
    public void SaveMemento()
    {
        List<GroupOfAbilitiesMemento> groupMementos = new List<GroupOfAbilitiesMemento>();
        for (int i = 0; i < this.groupOfAbilities.Count; ++i)
        {
            groupMementos.Add(this.groupOfAbilities[i].GetMemento());
        }

        this.dataManager.Save.AbilityManagerMemento.Groups = groupMementos;
        this.dataManager.SaveData();
    }

    public void LoadMemento()
    {
        List<GroupOfAbilitiesMemento> groupMementos = this.dataManager.Save.AbilityManagerMemento.Groups;
        // Saved groups with no matching GroupName are skipped, and configured groups with no saved
        // entry keep their current state.
        for (int i = 0; i < groupMementos.Count; ++i)
        {
            for (int j = 0; j < this.groupOfAbilities.Count; ++j)
            {
                if (groupMementos[i].GroupName == this.groupOfAbilities[j].GroupName)
                {
                    this.groupOfAbilities[j].SetMemento(groupMementos[i]);
                    break;
                }
            }
        }
    }

    #endregion

    #region UnityMethods

    private void Awake()
    {
        DontDestroyOnLoad(this.transform.gameObject);
        this.dataManager = FindObjectOfType<DataManager>();
    }

    private void Start()
    {
        // A fresh save has no memento yet. Writing one right away means later starts take the load
        // branch.
        if (this.dataManager.Save.AbilityManagerMemento == null)
        {
            this.dataManager.Save.AbilityManagerMemento = new AbilityManagerMemento();
            this.SaveMemento();
        }
        else
        {
            this.LoadMemento();
        }
    }

    #endregion
}
