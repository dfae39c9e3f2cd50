/*
 * Save data for the camp shop's weapon and shield levels.
 */
using UnityEngine;

public class CampShopMemento
{
    public int WeaponLvl { get; set; }
    public int ShieldLvl { get; set; }
}
