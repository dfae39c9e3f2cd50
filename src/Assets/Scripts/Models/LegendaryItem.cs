/*
 * Rescales a legendary item's name, damage and damage description by a legendary level. Awake
 * captures the localized base name and base damages once. CalculateItemData always scales from
 * those cached values, and Start applies the saved level only if CalculateItemData has not already
 * been called.
 */
using UnityEngine;

public class LegendaryItem : Item
{
    HeroUpgradeManager heroUpgradeManager;
    string weaponName;

    float minDamage;
    float maxDamage;
    bool isCalculated;

    public void CalculateItemData(int legendaryLevel)
    {
        isCalculated = true;
        ItemName = string.Format("{1} +{0}", legendaryLevel, weaponName);

        // Level 3 gives 1 + 0.3 = 1.3, so a base minimum of 10 becomes 13. Because scaling starts
        // from the cached bases, repeated calls don't compound.
        float damageMultiplayer = 1 + legendaryLevel / 10f;
        Stats.MinDamage = minDamage * damageMultiplayer;
        Stats.MaxDamage = maxDamage * damageMultiplayer;
        Debug.Log(Stats.MaxDamage);

        // Only a "damage" line with exactly two text slots is rewritten, with min in the first
        // slot and max in the second.
        for (int i = 0; i < DescLines.Count; i++)
        {
            if (DescLines[i].LangName == "damage" && DescLines[i].LineText.Count == 2)
            {
                DescLines[i].LineText[0] = Stats.MinDamage.ToString();
                DescLines[i].LineText[1] = Stats.MaxDamage.ToString();
            }
        }
    }

    void Awake()
    {
        LangManager langManager = FindObjectOfType<LangManager>();
        // ItemName is used as the lookup key here, before CalculateItemData overwrites it with the
        // formatted name.
        weaponName = langManager.GetString(ItemName);

        minDamage = Stats.MinDamage;
        maxDamage = Stats.MaxDamage;
    }

    void Start()
    {
        heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
        if (!isCalculated)
        {
            CalculateItemData(heroUpgradeManager.LegendaryLevel);
        }
    }
}
