/*
 * Runs the camp shop: two weapon stands and one shield stand that offer the next item by level,
 * plus lookups for items, hats and eye colors. Awake loads the weapon and shield levels from the
 * save's CampShopMemento, or writes them there if it is missing. Start fills the stands after
 * HeroUpgradeManager loads the hero's items. BuyItem checks and takes gold, equips the item,
 * advances the level, refills the stand, refreshes the hero view and saves. Once the weapon level
 * passes the end of either weapon list, the stands offer newly instantiated legendary swords whose
 * price grows with LegendaryLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampShop : MonoBehaviour
{
    [SerializeField] List<Item> firstWeaponsStand;
    [SerializeField] List<Item> secondWeaponsStand;
    [SerializeField] List<Item> shieldStand;
    [SerializeField] List<Sprite> hats;
    [SerializeField] List<Color> eyeColors;
    [SerializeField] List<int> defaultWeaponsCostPerLevel;
    [SerializeField] List<int> defaultShieldCostPerLevel;

    [SerializeField] CampItemStand firstWeaponStandObject;
    [SerializeField] CampItemStand secondWeaponStandObject;
    [SerializeField] CampItemStand shieldStandObject;
    [SerializeField] SpriteRenderer heroWeapon;
    [SerializeField] SpriteRenderer heroShield;
    [SerializeField] int currentWeaponLevel = 1;
    [SerializeField] int currentShieldLevel = 1;
    [SerializeField] LegendaryItem legendarySwordFirst;
    [SerializeField] LegendaryItem legendarySwordSecond;

    HeroUpgradeManager heroUpgradeManager;
    DataManager dataManager;
    CampHeroView campHeroView;

    /// <summary>
    /// Every item the shop knows, filled in Awake, for lookups by ItemId.
    /// </summary>
    List<Item> allShopItems = new List<Item>();

    /// <summary>
    /// Levels counts from 1. The first level is -> 0 index in the list
    /// </summary>
    public int CurrentWeaponLevel { get => currentWeaponLevel; set => currentWeaponLevel = value; }
    /// <summary>
    /// Levels counts from 1. The first level is -> 0 index in the list
    /// </summary>
    public int CurrentShieldLevel { get => currentShieldLevel; set => currentShieldLevel = value; }

    public List<Item> FirstWeaponsStand => firstWeaponsStand;
    public List<Item> SecondWeaponsStand => secondWeaponsStand;
    public List<Item> ShieldStand => shieldStand;
    public List<Sprite> Hats => hats;
    public List<Color> EyeColors => eyeColors;
    public List<int> DefaultWeaponCostPerLevel => defaultWeaponsCostPerLevel;
    public List<int> DefaultShieldCostPerLevel => defaultShieldCostPerLevel;

    public void SetShields()
    {
        // The level is used as the index of the next shield to offer; once it reaches the list's
        // length, the stand is hidden.
        if (CurrentShieldLevel >= shieldStand.Count)
        {
            shieldStandObject.HideStand();
        }
        else
        {
            shieldStandObject.SetItem(ShieldStand[CurrentShieldLevel]);
        }
    }
    public void SetWeapons()
    {
        // Legendary mode starts when the level runs past the shorter weapon list.
        if (CurrentWeaponLevel >= firstWeaponsStand.Count || CurrentWeaponLevel >= secondWeaponsStand.Count)
        {
            LegendaryItem sword = Instantiate(legendarySwordFirst);
            // Each sword's data is computed for the next legendary level, and the copies'
            // renderers are turned off.
            sword.CalculateItemData(heroUpgradeManager.LegendaryLevel + 1);
            sword.GetComponent<SpriteRenderer>().enabled = false;
            LegendaryItem secondSword = Instantiate(legendarySwordSecond);
            secondSword.CalculateItemData(heroUpgradeManager.LegendaryLevel + 1);
            secondSword.GetComponent<SpriteRenderer>().enabled = false;

            firstWeaponStandObject.SetItem(sword);
            secondWeaponStandObject.SetItem(secondSword);
        }
        else
        {
            firstWeaponStandObject.SetItem(FirstWeaponsStand[CurrentWeaponLevel]);
            secondWeaponStandObject.SetItem(SecondWeaponsStand[CurrentWeaponLevel]);
        }
    }
    public Item GetItemPrefabById(int itemId)
    {
        foreach (var item in allShopItems)
        {
            // Returns the first match in the order first stand, second stand, shields, then
            // legendary swords; returns null when none matches.
            if (item.ItemId == itemId)
            {
                return item;
            }
        }
        return null;
    }
    public Sprite GetHatById(int hatId)
    {
        // Out-of-range ids are clamped, e.g. id 9 with 4 hats returns the last hat.
        int clampedHatId = Mathf.Clamp(hatId, 0, Hats.Count - 1);

        Debug.Log(clampedHatId);
        return Hats[clampedHatId];
    }
    public Color GetEyeColorById(int eyeId)
    {
        int clampedEyeId = Mathf.Clamp(eyeId, 0, EyeColors.Count - 1);
        return EyeColors[clampedEyeId];
    }

    public bool CanBuyIt(ItemStands stand)
    {
        return GetCost(stand) <= heroUpgradeManager.CurrentGoldCount;
    }
    public int GetCost(ItemStands stand)
    {
        switch (stand)
        {
            case ItemStands.FirstWeaponStand:
            case ItemStands.SecondWeaponStand:
                //if the last level - use legendary price
                if (CurrentWeaponLevel >= firstWeaponsStand.Count || CurrentWeaponLevel >= secondWeaponsStand.Count)
                {
                    // The legendary price is the last default weapon price scaled by 1 +
                    // LegendaryLevel/5 and truncated, e.g. 1000 at level 2 gives 1400.
                    return (int)(DefaultWeaponCostPerLevel[DefaultWeaponCostPerLevel.Count - 1] * (1 + ((float)heroUpgradeManager.LegendaryLevel / 5)));
                }
                else
                {
                    return DefaultWeaponCostPerLevel[CurrentWeaponLevel];
                }
            case ItemStands.ShieldStand:
                if (CurrentShieldLevel >= DefaultShieldCostPerLevel.Count)
                {
                    // Past the last shield price, the shield costs 0.
                    return 0;
                }
                else
                {
                    return DefaultShieldCostPerLevel[CurrentShieldLevel];
                }
            default:
                return 0;
        }
    }
    public void BuyItem(Item item, ItemStands stand)
    {
        if (!CanBuyIt(stand))
        {
            return;
        }
        // The cost is read again before the switch changes any level, so it matches the price that
        // was checked.
        heroUpgradeManager.CurrentGoldCount -= GetCost(stand);

        switch (stand)
        {
            case ItemStands.FirstWeaponStand:
            case ItemStands.SecondWeaponStand:
                // A bought legendary is matched by ItemId to the serialized sword, so the hero
                // equips that one rather than the stand's instantiated copy.
                if (item is LegendaryItem)
                {
                    if (item.ItemId == legendarySwordFirst.ItemId)
                    {
                        heroUpgradeManager.CurrentHeroWeapon = legendarySwordFirst;
                    }
                    else
                    {
                        heroUpgradeManager.CurrentHeroWeapon = legendarySwordSecond;
                    }
                }
                else
                {
                    heroUpgradeManager.CurrentHeroWeapon = item;
                }

                //if legendary
                if (CurrentWeaponLevel >= firstWeaponsStand.Count)
                {
                    heroUpgradeManager.LegendaryLevel++;
                }

                CurrentWeaponLevel++;
                SetWeapons();

                break;
            case ItemStands.ShieldStand:
                heroUpgradeManager.CurrentHeroShield = item;
                CurrentShieldLevel++;
                SetShields();
                break;
        }
        campHeroView.UpdateView();
        // The hero's and the shop's state go into the save object before DataManager writes it.
        heroUpgradeManager.SaveMemento();
        SaveMemento();
        dataManager.SaveData();
    }

    public void SaveMemento()
    {
        dataManager.Save.CampShopMemento.WeaponLvl = CurrentWeaponLevel;
        dataManager.Save.CampShopMemento.ShieldLvl = CurrentShieldLevel;
    }
    public void LoadMemento()
    {
        CurrentWeaponLevel = dataManager.Save.CampShopMemento.WeaponLvl;
        CurrentShieldLevel = dataManager.Save.CampShopMemento.ShieldLvl;
    }


    void Awake()
    {
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        dataManager = FindObjectOfType<DataManager>();
        campHeroView = FindObjectOfType<CampHeroView>();

        // On first run, creates the memento and fills it with the serialized default levels.
        if (dataManager.Save.CampShopMemento == null)
        {
            dataManager.Save.CampShopMemento = new CampShopMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }

        allShopItems.AddRange(FirstWeaponsStand);
        allShopItems.AddRange(SecondWeaponsStand);
        allShopItems.AddRange(ShieldStand);
        allShopItems.Add(legendarySwordFirst);
        allShopItems.Add(legendarySwordSecond);
    }
    void Start()
    {
        // Hero items are loaded before the view and the stands are refreshed.
        heroUpgradeManager.LoadItems(this);
        campHeroView.UpdateView();
        SetWeapons();
        SetShields();
    }
}
