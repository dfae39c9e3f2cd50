/*
 * Plain snapshot of HeroUpgradeManager's saved fields; XmlSerializer writes each public get/set
 * property and relies on the implicit parameterless constructor.
 */
using System.Xml.Serialization;

public class HeroUpgradeManagerMemento
{
    public float GoldCount { get; set; }

    public int HeroLevel { get; set; }

    public float HeroXp { get; set; }

    public int WeaponId { get; set; }

    public int ShieldId { get; set; }

    public int HatId { get; set; }

    public int EyeColorId { get; set; }

    public int LegendaryLevel { get; set; }

    public int QuestLevel { get; set; }

    public int GoldEarnedLastTime { get; set; }
}
