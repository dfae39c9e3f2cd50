/*
 * Root of the save file, grouping one memento per component. A memento left null is omitted from
 * the XML and comes back null on load, which HeroUpgradeManager treats as no saved data.
 */
using System.Xml.Serialization;

[XmlRoot("Save")]
public class Save
{
    [XmlElement]
    public GeneralMemento GeneralMemento { get; set; }

    [XmlElement]
    public LangManagerMemento LangManagerMemento { get; set; }

    [XmlElement]
    public HeroUpgradeManagerMemento HeroUpgradeManagerMemento { get; set; }

    [XmlElement]
    public CampShopMemento CampShopMemento { get; set; }

    [XmlElement]
    public SoundManagerMemento SoundManagerMemento { get; set; }

    [XmlElement]
    public LocationManagerMemento LocationManagerMemento { get; set; }

    [XmlElement]
    public AbilityManagerMemento AbilityManagerMemento { get; set; }
}
