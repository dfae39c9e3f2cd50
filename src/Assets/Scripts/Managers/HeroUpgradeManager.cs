/*
 * Tracks the hero's gold, level, experience, equipped weapon and shield, legendary level and quest
 * level, and mirrors them into the DataManager's Save through a memento. Awake keeps the object
 * across scene loads and finds the DataManager. Start, which runs after the scene's Awake calls,
 * either creates and fills a new memento or restores fields from an existing one. Equipped items
 * are stored only as ids. LoadItems turns those ids back into Item objects through a CampShop, and
 * the weapon and shield setters keep the ids in step so SaveMemento records the current gear.
 */
using UnityEngine;

public class HeroUpgradeManager : MonoBehaviour
{
    public event VoidAction GoldCountHasChanged;

    #region Properties

    public float CurrentGoldCount
    {
        get { return currentGoldCount; }
        // Raises GoldCountHasChanged on every assignment, even when the value is unchanged,
        // including when LoadMemento restores the gold.
        set
        {
            currentGoldCount = value;
            if (GoldCountHasChanged != null)
            {
                GoldCountHasChanged();
            }
        }
    }

    public float XpPerLevel
    {
        get { return xpPerLevel; }
    }

    public int CurrentHeroLevel
    {
        get { return currentHeroLevel; }
        set { currentHeroLevel = value; }
    }

    public float CurrentHeroXp
    {
        get { return currentHeroXp; }
        set { currentHeroXp = value; }
    }

    public Item CurrentHeroWeapon
    {
        get { return currentHeroWeapon; }
        // value must not be null, because its ItemId is read here. Storing the id is what lets
        // SaveMemento persist the equipped weapon.
        set
        {
            currentHeroWeapon = value;
            weaponId = value.ItemId;
        }
    }

    public Item CurrentHeroShield
    {
        get { return currentHeroShield; }
        set
        {
            currentHeroShield = value;
            shieldId = value.ItemId;
        }
    }

    public Sprite CurrentHeroHat
    {
        get { return currentHeroHat; }
        set { currentHeroHat = value; }
    }

    public Color CurrentHeroEyeColor
    {
        get { return currentHeroEyeColor; }
        set { currentHeroEyeColor = value; }
    }

    public int LegendaryLevel
    {
        get { return legendaryLevel; }
        set { legendaryLevel = value; }
    }

    public int CurrentQuestLevel
    {
        get { return currentQuestLevel; }
        set { currentQuestLevel = value; }
    }

    public int GoldEarnedLastTime
    {
        get { return goldEarnedLastTime; }
        set { goldEarnedLastTime = value; }
    }

    #endregion

    [SerializeField]
    private float currentGoldCount;

    [SerializeField]
    private int currentHeroLevel = 1;
    [SerializeField]
    private float currentHeroXp;

    /// <summary>
    /// Default ids used until a memento is loaded; LoadItems looks them up in the CampShop.
    /// </summary>
    [SerializeField]
    private int weaponId = 1000;
    [SerializeField]
    private int shieldId = 2000;
    /// <summary>
    /// hatId and eyeColorId are only saved and restored; LoadItems picks the hat and eye color by
    /// hero level instead.
    /// </summary>
    [SerializeField]
    private int hatId;
    [SerializeField]
    private int eyeColorId;

    [SerializeField]
    private int legendaryLevel;
    [SerializeField]
    private int goldEarnedLastTime;

    [SerializeField]
    private int currentQuestLevel = 1;

    /// <summary>
    /// A flat cost per level, independent of the current level.
    /// </summary>
    private const float xpPerLevel = 1000;

    private DataManager dataManager;

    private Item currentHeroWeapon;
    private Item currentHeroShield;
    private Sprite currentHeroHat;
    private Color currentHeroEyeColor;

    /// <summary>
    /// Resolves gear from the ids held at call time, so ids restored by LoadMemento take effect
    /// only on a later call. Hat and eye color are indexed by level minus one, so level 1 maps to
    /// index 0.
    /// </summary>
    public void LoadItems(CampShop shop)
    {
        CurrentHeroWeapon = shop.GetItemPrefabById(weaponId);
        CurrentHeroShield = shop.GetItemPrefabById(shieldId);
        CurrentHeroHat = shop.GetHatById(CurrentHeroLevel - 1);
        CurrentHeroEyeColor = shop.GetEyeColorById(CurrentHeroLevel - 1);
    }

    /// <summary>
    /// Converts total xp into whole levels plus a remainder. With 800 stored and 1500 added, 2300 /
    /// 1000 = 2.3, so the level rises by 2 and 300 xp remains, up to float rounding. Several levels
    /// can be gained in one call.
    /// </summary>
    public void AddXp(float xp)
    {
        float currentXp = CurrentHeroXp + xp;
        float levelCount = currentXp / XpPerLevel;
        int wholeLevelCount = (int)levelCount;
        float xpLeft = (levelCount - wholeLevelCount) * XpPerLevel;

        CurrentHeroLevel += wholeLevelCount;
        CurrentHeroXp = xpLeft;
    }

    #region Memento

    /// <summary>
    /// Writes only to the in-memory Save; nothing reaches disk until DataManager.SaveData runs. The
    /// memento object must already exist, which Start ensures.
    /// </summary>
    public void SaveMemento()
    {
        dataManager.Save.HeroUpgradeManagerMemento.GoldCount = CurrentGoldCount;
        dataManager.Save.HeroUpgradeManagerMemento.HeroLevel = CurrentHeroLevel;
        dataManager.Save.HeroUpgradeManagerMemento.HeroXp = CurrentHeroXp;
        dataManager.Save.HeroUpgradeManagerMemento.WeaponId = weaponId;
        dataManager.Save.HeroUpgradeManagerMemento.ShieldId = shieldId;
        dataManager.Save.HeroUpgradeManagerMemento.HatId = hatId;
        dataManager.Save.HeroUpgradeManagerMemento.EyeColorId = eyeColorId;
        dataManager.Save.HeroUpgradeManagerMemento.LegendaryLevel = LegendaryLevel;
        dataManager.Save.HeroUpgradeManagerMemento.QuestLevel = CurrentQuestLevel;
        dataManager.Save.HeroUpgradeManagerMemento.GoldEarnedLastTime = GoldEarnedLastTime;
    }

    /// <summary>
    /// Assigns ids directly and bypasses the item setters, so CurrentHeroWeapon and
    /// CurrentHeroShield keep their old objects until LoadItems runs.
    /// </summary>
    public void LoadMemento()
    {
        CurrentGoldCount = dataManager.Save.HeroUpgradeManagerMemento.GoldCount;
        CurrentHeroLevel = dataManager.Save.HeroUpgradeManagerMemento.HeroLevel;
        CurrentHeroXp = dataManager.Save.HeroUpgradeManagerMemento.HeroXp;
        weaponId = dataManager.Save.HeroUpgradeManagerMemento.WeaponId;
        shieldId = dataManager.Save.HeroUpgradeManagerMemento.ShieldId;
        hatId = dataManager.Save.HeroUpgradeManagerMemento.HatId;
        eyeColorId = dataManager.Save.HeroUpgradeManagerMemento.EyeColorId;
        LegendaryLevel = dataManager.Save.HeroUpgradeManagerMemento.LegendaryLevel;
        CurrentQuestLevel = dataManager.Save.HeroUpgradeManagerMemento.QuestLevel;
        GoldEarnedLastTime = dataManager.Save.HeroUpgradeManagerMemento.GoldEarnedLastTime;
    }

    #endregion

    #region UnityMethods

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // DataManager creates its Save in its own Awake, which has run for every object in the
        // scene before any Start, so Save is usable in Start.
        dataManager = FindObjectOfType<DataManager>();
    }

    void Start()
    {
        // A null memento means the save has no entry for this component yet: either it is a fresh
        // Save, or XmlSerializer found no element for it. The memento is then seeded from the
        // field defaults.
        if (dataManager.Save.HeroUpgradeManagerMemento == null)
        {
            dataManager.Save.HeroUpgradeManagerMemento = new HeroUpgradeManagerMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }
    }

    #endregion
}
