/*
 * Builds and drives the ability shop window. Start creates one GroupOfAbilitiesUI per group from
 * AbilityManager, with an active or passive tile for each ability; a tile whose ability is
 * unbought and above the hero's level shows a lock icon and gets no click handler. Clicking a tile
 * fills the bottom panel with the localized name, level, description and type, and SetButtons
 * chooses the right-panel buttons from the bought, max-level, required-level and selected states.
 * The buttons route to buying, previewing the next level, selecting, unselecting and cancelling,
 * and isNextLevelShowing decides whether a purchase charges the current or the next level's cost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilityWindowManager : MonoBehaviour
{
    [SerializeField]
    private HorizontalLayoutGroup horizontalLayout;
    
    [SerializeField]
    private GroupOfAbilitiesUI groupPrefab;
    
    [SerializeField]
    private AbilityUI activeAbilityPrefab;
    
    [SerializeField]
    private AbilityUI passiveAbilityPrefab;

    [SerializeField]
    private Sprite lockAbilityIcon;
    
    /// <summary>
    /// Hidden by OnEnable while the window is shown and re-enabled by OnDisable.
    /// </summary>
    [SerializeField]
    private List<GameObject> disablingObjectsWhenShowingWindow;
    
    [Space(height: 10)]
    [Header("Bot Panel Elements")]
    [SerializeField]
    private Text activeOrPassiveText;

    [SerializeField]
    private Image iconImage;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text descText;

    [Space(height: 5)]
    [Header("Right Panel Buttons")]
    [SerializeField]
    private Button activateButton;

    [SerializeField]
    private Button unActivateButton;

    [SerializeField]
    private Button CancelButton;

    [SerializeField]
    private Button BuyButton;

    [SerializeField]
    private Button UpgradeButton;

    [SerializeField]
    private Button UpgradeHelpPanelButton;

    [SerializeField]
    private GameObject NeedLevelParentObject;

    [SerializeField]
    private GameObject UpgradeHelpPanelObject;

    [SerializeField]
    private Text NeedLevelText;

    [SerializeField]
    private Text CostText;

    [SerializeField]
    private Text UpgradeCostText;

    /// <summary>
    /// One entry per group, in the order CreateAbilityGrids built them; used to reset the tiles of
    /// a group.
    /// </summary>
    private List<GroupOfAbilitiesUI> groupsUI = new List<GroupOfAbilitiesUI>();

    private AbilityUI selectedAbilityUI;

    private AbilityManager abilityManager;

    private LangManager langManager;

    private HeroUpgradeManager heroUpgradeManager;

    /// <summary>
    /// Set by ShowAbilityNextLevel and cleared by SetButtons and CancelUpgrade; while true,
    /// BuyCurrentAbility charges the next level's cost.
    /// </summary>
    private bool isNextLevelShowing;

    private void CreateAbilityGrids()
    {
        foreach (var group in this.abilityManager.GroupOfAbilities)
        {
            GroupOfAbilitiesUI groupUI = Instantiate(this.groupPrefab);
            groupUI.gameObject.transform.SetParent(this.horizontalLayout.transform, false);
            groupUI.GroupText = this.langManager.GetString(group.GroupName);
            groupUI.Group = group;
            this.groupsUI.Add(groupUI);
            
            foreach (var ability in group.Abilities)
            {
                AbilityUI abilityUI = Instantiate(ability.IsPassive ? this.passiveAbilityPrefab : this.activeAbilityPrefab);
                abilityUI.gameObject.transform.SetParent(groupUI.transform, false);
                // Lock state is decided here when the grid is built, and this class never rebuilds
                // it. A locked tile shows the required level instead of the current level.
                if (!ability.IsBought && ability.GetCurrentAbilityLevel().RequireLvl > this.heroUpgradeManager.CurrentHeroLevel)
                {
                    abilityUI.AbilityIcon = this.lockAbilityIcon;
                    abilityUI.LevelText = ability.GetCurrentAbilityLevel().RequireLvl.ToString();
                }
                else
                {
                    abilityUI.AbilityIcon = ability.Icon;
                    abilityUI.LevelText = ability.CurrentLevelVisual.ToString();
                    abilityUI.SetActive(ability.IsSelected);
                    abilityUI.OnAbilityUIClick += this.OnAbilityUIClick;
                }
                abilityUI.Ability = ability;
                groupUI.Abilities.Add(abilityUI);
            }
        }
    }
 
    private void OnAbilityUIClick(AbilityUI abilityUI)
    {
        // An ability still at level 0 is shown as level 1, which is the level a purchase would
        // give.
        int level = abilityUI.Ability.CurrentLevel == 0 ? 1 : abilityUI.Ability.CurrentLevelVisual;
        
        this.iconImage.sprite = abilityUI.Ability.Icon;
        this.nameText.text = $"{this.langManager.GetString(abilityUI.Ability.AbilityName)} {string.Format(this.langManager.GetString("ability_level"), level)}";
        this.descText.text = this.langManager.GetString(abilityUI.Ability.GetCurrentAbilityLevel().Description);
        this.activeOrPassiveText.text = abilityUI.Ability.IsPassive ? this.langManager.GetString("passive_ability") : this.langManager.GetString("active_ability");
        
        
        // Unmarks the previous tile so that only one tile is marked at a time.
        if (this.selectedAbilityUI != null)
        {
            this.selectedAbilityUI.SetSelected(false);
        }

        abilityUI.SetSelected(true);
        this.selectedAbilityUI = abilityUI;
        this.SetButtons();
    }

    /// <summary>
    /// Requires a selected tile. A bought ability that is not at max level gets the upgrade button
    /// when the hero meets the next level's requirement, and the "need level" text otherwise. A
    /// bought ability also gets activate or deactivate depending on IsSelected. An unbought ability
    /// gets only the buy button at the current level's cost.
    /// </summary>
    private void SetButtons()
    {
        this.HideAllButtons();
        
        this.isNextLevelShowing = false;
        
        if (this.selectedAbilityUI.Ability.IsBought)
        {
            if (!this.selectedAbilityUI.Ability.IsMaxLevel)
            {
                if (this.heroUpgradeManager.CurrentHeroLevel >= this.selectedAbilityUI.Ability.GetNextAbilityLevel().RequireLvl)
                {
                    this.UpgradeButton.gameObject.SetActive(true);
                    this.UpgradeCostText.text = $"{this.selectedAbilityUI.Ability.GetNextAbilityLevel().Cost}";
                }
                else
                {
                    this.NeedLevelParentObject.SetActive(true);
                    this.NeedLevelText.text = string.Format(this.langManager.GetString("need_level"), this.selectedAbilityUI.Ability.GetNextAbilityLevel().RequireLvl);
                }   
            }
            
            if (this.selectedAbilityUI.Ability.IsSelected)
            {
                this.unActivateButton.gameObject.SetActive(true);
            }
            else
            {
                this.activateButton.gameObject.SetActive(true);   
            }
        }
        else
        {
            this.BuyButton.gameObject.SetActive(true);
            this.CostText.text = $"{this.selectedAbilityUI.Ability.GetCurrentAbilityLevel().Cost}";
        }
    }
    
    /// <summary>
    /// UpgradeHelpPanelObject is not touched here; the buy, preview and cancel paths open and close
    /// it.
    /// </summary>
    private void HideAllButtons()
    {
        this.activateButton.gameObject.SetActive(false);
        this.unActivateButton.gameObject.SetActive(false);
        this.CancelButton.gameObject.SetActive(false);
        this.BuyButton.gameObject.SetActive(false);
        this.UpgradeButton.gameObject.SetActive(false);
        this.NeedLevelParentObject.SetActive(false);
    }

    private void BuyCurrentAbility()
    {
        if (this.selectedAbilityUI == null)
        {
            return;
        }

        // Price follows the view: with the next level previewed it is that level's cost, otherwise
        // the current one. When gold is short, nothing changes.
        float cost = this.isNextLevelShowing ? this.selectedAbilityUI.Ability.GetNextAbilityLevel().Cost : this.selectedAbilityUI.Ability.GetCurrentAbilityLevel().Cost;
        if (this.heroUpgradeManager.CurrentGoldCount >= cost)
        {
            // Every ability in the group is unselected and its tile cleared before buying, and the
            // bought tile is then shown as active.
            this.abilityManager.UnselectAll(this.selectedAbilityUI.Ability.AbilityGroup);
            for (int i = 0; i < groupsUI.Count; ++i)
            {
                if (this.selectedAbilityUI.Ability.AbilityGroup == this.groupsUI[i].Group)
                {
                    for (int j = 0; j < this.groupsUI[i].Abilities.Count; ++j)
                    {
                        this.groupsUI[i].Abilities[j].SetActive(false);
                    }
                }
            }
            // Gold is deducted and saved before BuyAbility; for example, 100 gold and a cost of 60
            // leaves 40.
            this.heroUpgradeManager.CurrentGoldCount -= cost;
            this.heroUpgradeManager.SaveMemento();
            this.abilityManager.BuyAbility(this.selectedAbilityUI.Ability);
            this.selectedAbilityUI.LevelText = this.selectedAbilityUI.Ability.CurrentLevelVisual.ToString();
            this.UpgradeHelpPanelObject.SetActive(false);
            // SetButtons also clears isNextLevelShowing, which ends the preview.
            this.SetButtons();
            this.selectedAbilityUI.SetActive(true);
        }
    }

    private void StartUseAbility()
    {
        if (this.selectedAbilityUI == null)
        {
            return;
        }
        
        // Clearing the group first makes selection replace the group's current choice. If
        // SelectAbility then fails, the whole group is left unselected and ShowCantSelectDialog
        // only writes a log line.
        this.abilityManager.UnselectAll(this.selectedAbilityUI.Ability.AbilityGroup);
        for (int i = 0; i < groupsUI.Count; ++i)
        {
            if (this.selectedAbilityUI.Ability.AbilityGroup == this.groupsUI[i].Group)
            {
                for (int j = 0; j < this.groupsUI[i].Abilities.Count; ++j)
                {
                    this.groupsUI[i].Abilities[j].SetActive(false);
                }
            }
        }
        bool result = this.abilityManager.SelectAbility(this.selectedAbilityUI.Ability);
        if (result)
        {
            this.selectedAbilityUI.SetActive(true);
        }
        else
        {
            this.ShowCantSelectDialog();
        }
        this.SetButtons();
    }

    private void StopUsingAbility()
    {
        if (this.selectedAbilityUI == null)
        {
            return;
        }

        this.abilityManager.UnselectAbility(this.selectedAbilityUI.Ability);
        this.selectedAbilityUI.SetActive(false);
        this.SetButtons();
    }
    
    /// <summary>
    /// Shows the next level's data, which is CurrentLevelVisual + 1, along with its cost, and
    /// leaves only Cancel and Buy visible. It does nothing at max level.
    /// </summary>
    private void ShowAbilityNextLevel()
    {
        if (this.selectedAbilityUI == null || this.selectedAbilityUI.Ability.IsMaxLevel)
        {
            return;
        }

        this.UpgradeHelpPanelObject.SetActive(true);
        
        this.nameText.text = $"{this.langManager.GetString(this.selectedAbilityUI.Ability.AbilityName)} {string.Format(this.langManager.GetString("ability_level"), this.selectedAbilityUI.Ability.CurrentLevelVisual + 1)}";
        this.descText.text = this.langManager.GetString(this.selectedAbilityUI.Ability.GetNextAbilityLevel().Description);
        this.activeOrPassiveText.text = this.selectedAbilityUI.Ability.GetNextAbilityLevel().IsPassive ? this.langManager.GetString("passive_ability") : this.langManager.GetString("active_ability");
        this.CostText.text = this.selectedAbilityUI.Ability.GetNextAbilityLevel().Cost.ToString();
        this.isNextLevelShowing = true;
        
        this.HideAllButtons();
        this.CancelButton.gameObject.SetActive(true);
        this.BuyButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-running the click handler restores the current-level text and the normal buttons.
    /// </summary>
    private void CancelUpgrade()
    {
        this.UpgradeHelpPanelObject.SetActive(false);
        this.isNextLevelShowing = false;
        this.OnAbilityUIClick(this.selectedAbilityUI);
    }

    private void ShowCantSelectDialog()
    {
        Debug.Log("Show can't select dialog");
    }

    /// <summary>
    /// Both the Cancel button and the help panel's button end a preview.
    /// </summary>
    private void Awake()
    {
        this.abilityManager = FindObjectOfType<AbilityManager>();
        this.langManager = FindObjectOfType<LangManager>();
        this.heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        
        this.BuyButton.onClick.AddListener(this.BuyCurrentAbility);
        this.activateButton.onClick.AddListener(this.StartUseAbility);
        this.unActivateButton.onClick.AddListener(this.StopUsingAbility);
        this.UpgradeButton.onClick.AddListener(this.ShowAbilityNextLevel);
        this.CancelButton.onClick.AddListener(this.CancelUpgrade);
        this.UpgradeHelpPanelButton.onClick.AddListener(this.CancelUpgrade);
    }

    /// <summary>
    /// Requires at least one group containing at least one ability. The first tile is selected by
    /// calling the handler directly, whether or not it is locked.
    /// </summary>
    private void Start()
    {
        this.CreateAbilityGrids();
        this.OnAbilityUIClick(this.groupsUI[0].Abilities[0]);
        // Deactivating the window here runs OnDisable, which re-enables the objects OnEnable hid
        // while the window was active.
        this.gameObject.SetActive(false);
    }
    
    private void OnEnable()
    {
        for (int i = 0; i < this.disablingObjectsWhenShowingWindow.Count; ++i)
        {
            this.disablingObjectsWhenShowingWindow[i].SetActive(false);
        }
    }
    
    private void OnDisable()
    {
        for (int i = 0; i < this.disablingObjectsWhenShowingWindow.Count; ++i)
        {
            // The null check skips entries that are unassigned or whose objects have already been
            // destroyed.
            if (this.disablingObjectsWhenShowingWindow[i] != null)
            {
                this.disablingObjectsWhenShowingWindow[i].SetActive(true);
            }
        }
    }
}
