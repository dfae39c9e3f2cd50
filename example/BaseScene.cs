/*
 * Builds the camp scene's object tree and wires each component by passing its serialized field
 * names paired with the objects just created. Build makes the music and the hero view, then a
 * full-size canvas with a HUD child, and hands those transforms to the shop, location, settings
 * and ability-window builders. The four hero SpriteRenderers are shared between CampHeroView and
 * CampShop through one array. The ability window is built last because it needs the start button,
 * the abilities toggle, the settings button and the hero model, which the steps before it create.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The camp: gold/level/quest HUD, item shop with its stands and item window, hero view, location select,
/// ability window, ad-for-gold button, settings (sound, volume, language, delete save), exit dialog, loading panel
/// and music.
/// </summary>
public static class BaseScene
{
    public static void Build()
    {
        // Prefabs must exist before BuildShop reads Prefabs.FirstWeapons, Shields, LegendarySwords
        // and DescriptionLine. Ensure returns at once when they are already built.
        Prefabs.Ensure();
        Scenes.MainAudio();
        // The clip is set here, and the object gets the "BackgroundAudio" tag with a
        // PlayAudioOnEnableScript on the same object.
        var music = Go<AudioSource>("BackgroundMusic");
        music.clip = Clip("camp_music");
        Tagged(music.gameObject, "BackgroundAudio").AddComponent<PlayAudioOnEnableScript>();

        // Hero view: the renderers live under "CampHero", which the ability window hides while it is open.
        var heroView = Go<CampHeroView>("CampHeroView");
        var heroModel = Go("CampHero", heroView.transform);
        // The array order fixes each renderer's role: 0 shield, 1 weapon, 2 hat, 3 eyes. Both the
        // Fields call below and BuildShop index it, so reordering rendererNames changes what both
        // of them receive.
        var heroRenderers = new SpriteRenderer[4];
        string[] rendererNames = { "HeroShield", "HeroWeapon", "HeroHat", "HeroEyes" };
        for (int i = 0; i < 4; i++)
        {
            heroRenderers[i] = Go<SpriteRenderer>(rendererNames[i], heroModel.transform);
        }
        // Each string is a CampHeroView field name followed by its value. The eyes renderer goes
        // in as "eyeColor".
        Fields(heroView, "heroShield", heroRenderers[0], "heroWeapon", heroRenderers[1], "heroHat", heroRenderers[2],
            "eyeColor", heroRenderers[3]);

        // Both the canvas and the HUD use the 1920x1080 size. The canvas is passed on to every
        // popup and window builder, while HUD-level buttons go under hud.
        var canvas = Ui("Canvas", null, 1920, 1080).transform;
        var hud = Ui("CampHud", canvas, 1920, 1080).transform;

        // Camp HUD.
        var hardModeWindow = Popup(Panel("HardModeWindow", canvas, false, 600, 300));
        // The false flag matches the close buttons built below (LocationCloseButton,
        // SettingsCloseButton, AbilitiesCloseButton). The buttons that open a panel pass true.
        Toggle("HardModeOkButton", hardModeWindow.transform, hardModeWindow, false);
        // The start button is kept in a variable because two places use it: CampGUIManager and the
        // list of objects the ability window hides.
        var startButton = Button("StartButton", hud);
        // The field-name strings must match CampGUIManager's own fields; a misspelt key leaves
        // that field unassigned. The quest text gets a width of 600.
        Fields(Go<CampGUIManager>("CampGUIManager", hud, true), "startButton", startButton,
            "goldText", Text("GoldText", hud), "lvlText", Text("LevelText", hud), "xpProgress", Bar("XpBar", hud),
            "progressText", Text("XpProgressText", hud), "questText", Text("QuestText", hud, "", 600),
            "hardModeWindow", hardModeWindow);

        var adButton = Button("AdGoldButton", hud);
        // MenuWatchAdForGoldButton is added to the button's own object and gets both the Button
        // and a Text child of it.
        Fields(adButton.gameObject.AddComponent<MenuWatchAdForGoldButton>(), "button", adButton,
            "text", Text("AdGoldText", adButton.transform));

        // The shop area and CampShop go under hud, the item window under canvas. The renderers let
        // the shop change the hero's shield and weapon.
        BuildShop(hud, canvas, heroRenderers);
        var locationPanel = BuildLocationSelect(canvas);
        // The settings toggle button is returned so the ability window can hide it while open.
        var settingsButton = BuildSettings(hud, canvas);

        var exitDialog = Popup(Panel("ExitDialog", canvas, false, 600, 300));
        // The manager's "noButtons" field takes an array, here with the single ExitNoButton.
        Fields(Go<ExitFromGameWindowManager>("ExitFromGameWindowManager", canvas, true), "dialogWindow", exitDialog,
            "noButtons", new[] { Button("ExitNoButton", exitDialog.transform) }, "yesButton", Button("ExitYesButton", exitDialog.transform));

        // Ability window, built last: it is active at load, its Start builds the grids and hides it.
        var abilityWindow = Panel("AbilityWindow", canvas, true, 1600, 900);
        // Unlike the close toggles, this toggle passes true and targets the ability window.
        var abilitiesButton = Toggle("AbilitiesButton", hud, abilityWindow, true);
        // The params array passed on becomes disablingObjectsWhenShowingWindow, in this order:
        // hero model, start button, abilities toggle, settings button.
        BuildAbilityWindow(abilityWindow, heroModel, startButton.gameObject, abilitiesButton.gameObject, settingsButton.gameObject);

        // The loading panel is added after every other canvas child.
        Scenes.LoadingPanel(canvas);
    }

    /// <summary>
    /// CampShop with the stands (weapons for two levels on both weapon stands, two shields, legendary swords,
    /// hats, eye colours, costs), the three CampItemStand buttons with their sold-out objects, and the item window.
    /// </summary>
    static void BuildShop(Transform hud, Transform canvas, SpriteRenderer[] heroRenderers)
    {
        // The three stands share one 900x300 area under the HUD.
        var shopArea = Ui("Shop", hud, 900, 300).transform;
        var stands = new CampItemStand[3];
        string[] names = { "FirstWeaponStand", "SecondWeaponStand", "ShieldStand" };
        // The index i runs over the names array and is also cast to ItemStands below, so the names
        // must follow the order of that enum's values 0, 1 and 2.
        for (int i = 0; i < 3; i++)
        {
            // Each stand's sold-out image is made first and deactivated. CampItemStand gets a
            // reference to it as soldOutStand.
            var soldOut = Inactive(Image(names[i] + "SoldOut", shopArea, Sprite("sold_out")).gameObject);
            var button = Button(names[i], shopArea, null, 150, 150);
            // Fields returns the component it was given, so the configured CampItemStand goes
            // straight into stands. Index 0 and 1 become the weapon stands and 2 the shield stand.
            stands[i] = Fields(button.gameObject.AddComponent<CampItemStand>(), "standImage",
                Image(names[i] + "Image", button.transform), "soldOutStand", soldOut, "itemStand", (ItemStands)i);
        }
        // Both cost arrays have one entry per item level. Weapons cost 0 then 200, shields 0 then
        // 150, matching the two items each Prefabs array holds. The shop also gets the shield
        // (index 0) and weapon (index 1) renderers from the shared array.
        Fields(Go<CampShop>("CampShop", hud), "firstWeaponsStand", Prefabs.FirstWeapons,
            "secondWeaponsStand", Prefabs.SecondWeapons, "shieldStand", Prefabs.Shields,
            "hats", Sprites("hat_0", "hat_1", "hat_2"),
            "eyeColors", new[] { new Color(0.2f, 0.4f, 1f), new Color(0.2f, 0.8f, 0.2f), new Color(0.9f, 0.2f, 0.2f) },
            "defaultWeaponsCostPerLevel", new[] { 0, 200 }, "defaultShieldCostPerLevel", new[] { 0, 150 },
            "firstWeaponStandObject", stands[0], "secondWeaponStandObject", stands[1], "shieldStandObject", stands[2],
            "heroShield", heroRenderers[0], "heroWeapon", heroRenderers[1],
            "legendarySwordFirst", Prefabs.LegendarySwords[0], "legendarySwordSecond", Prefabs.LegendarySwords[1]);

        // The item window is an inactive popup. Its content child, 600x300, holds the stat lines,
        // name, image and buy button.
        var window = Popup(Panel("ItemWindow", canvas, false, 800, 700));
        var inner = Ui("ItemWindowContent", window.transform, 600, 300);
        var buyButton = Button("ItemBuyButton", inner.transform);
        // closeButtons has two entries: the close button inside the content, and a
        // full-canvas-size button on the window itself, which acts as a second close target.
        Fields(Go<CampItemManager>("CampItemManager", canvas, true), "itemWindow", window, "innerWindowWithSize", inner,
            "statLinesContainer", Ui("ItemStatLines", inner.transform, 600, 100), "statLinePrefab", Prefabs.DescriptionLine,
            "itemNameText", Text("ItemNameText", inner.transform), "itemImage", Image("ItemImage", inner.transform),
            "buyButton", buyButton, "buyText", Text("ItemBuyText", buyButton.transform),
            "closeButtons", new[] { Button("ItemCloseButton", inner.transform), Button("ItemWindowShade", window.transform, null, 1920, 1080) });
    }

    /// <summary>LocationSelect: the location panel (bought / locked / will soon), its buttons and a close button.</summary>
    static GameObject BuildLocationSelect(Transform canvas)
    {
        // The three content panels sit under the same panel at the same size. LocationSelect
        // receives all three, plus the images and texts inside the bought and locked ones.
        var panel = Popup(Panel("LocationPanel", canvas, false, 1200, 800));
        var bought = Ui("LocationBoughtContent", panel.transform, 1000, 600).transform;
        var locked = Ui("LocationLockedContent", panel.transform, 1000, 600).transform;
        var willSoon = Ui("LocationWillSoonContent", panel.transform, 1000, 600).transform;
        // "Fight" is handed to LocationSelect as a plain scene name string. The cost text exists
        // only under the locked content.
        Fields(Go<LocationSelect>("LocationSelect", canvas, true), "fightSceneName", "Fight", "locationSelectPanel", panel,
            "contentBoughtPanel", bought, "contentLockedPanel", locked, "contentWillSoonPanel", willSoon,
            "backgroundImageBoughtPanel", Image("LocationImage", bought, null, 600, 300),
            "backgroundImageLockedPanel", Image("LockedLocationImage", locked, null, 600, 300),
            "nameTextBoughtPanel", Text("LocationNameText", bought), "nameTextLockedPanel", Text("LockedLocationNameText", locked),
            "descTextBoughtPanel", Text("LocationDescText", bought, "", 600), "descTextLockedPanel", Text("LockedLocationDescText", locked, "", 600),
            "costText", Text("LocationCostText", locked),
            "buyButton", Button("LocationBuyButton", panel.transform), "startButton", Button("LocationStartButton", panel.transform),
            "nextButton", Button("LocationNextButton", panel.transform), "privButton", Button("LocationPrevButton", panel.transform));
        // This is the panel's close toggle. The panel is returned to Build.
        Toggle("LocationCloseButton", panel.transform, panel, false);
        return panel;
    }

    /// <summary>The settings panel (opened by SettingsButton): sound button, volume slider, language dropdown, delete save.</summary>
    static Button BuildSettings(Transform hud, Transform canvas)
    {
        // The settings panel starts inactive. The HUD toggle (true) and the close toggle inside it
        // (false) both target it.
        var panel = Popup(Panel("SettingsPanel", canvas, false, 700, 600));
        var settingsButton = Toggle("SettingsButton", hud, panel, true);
        Toggle("SettingsCloseButton", panel.transform, panel, false);

        var sound = Button("SoundButton", panel.transform);
        // SoundButton gets the icon Image under the button and the two sprites it switches
        // between.
        Fields(sound.gameObject.AddComponent<SoundButton>(), "soundIconImage", Image("SoundIcon", sound.transform),
            "soundOnIcon", Sprite("sound_on"), "soundOffIcon", Sprite("sound_off"));

        // ChangeSoundVolumeWithSlider is added to a plain 400x40 UI object named VolumeSlider.
        Ui("VolumeSlider", panel.transform, 400, 40).AddComponent<ChangeSoundVolumeWithSlider>();

        // The caption text is assigned before ChangeLanguageWithDropDown is added on the same
        // object as the Dropdown.
        var dropdown = Ui("LanguageDropdown", panel.transform, 300, 60).AddComponent<Dropdown>();
        dropdown.captionText = Text("LanguageCaption", dropdown.transform);
        dropdown.gameObject.AddComponent<ChangeLanguageWithDropDown>();

        // DeleteSaveButton is added to the button's own object.
        Button("DeleteSaveButton", panel.transform).gameObject.AddComponent<DeleteSaveButton>();
        return settingsButton;
    }

    /// <summary>
    /// AbilityWindowManager: groups layout, group/ability prefabs, lock icon, the objects it hides while open,
    /// the info texts and image, the buttons, the need-level object, the upgrade help panel and the cost texts;
    /// plus the close button (inspector wiring).
    /// </summary>
    static void BuildAbilityWindow(GameObject window, params GameObject[] hiddenWhileOpen)
    {
        // The buy and upgrade buttons are created before the Fields call because their transforms
        // host the cost texts wired below.
        var t = window.transform;
        var buy = Button("AbilityBuyButton", t);
        var upgrade = Button("AbilityUpgradeButton", t);
        // NeedLevel is a 300x60 object holding NeedLevelText. The help panel starts inactive and
        // contains a button of the panel's own size.
        var needLevel = Ui("NeedLevel", t, 300, 60);
        var helpPanel = Panel("UpgradeHelpPanel", t, false, 500, 200);
        // Several field names here start with a capital letter (CancelButton, BuyButton,
        // NeedLevelText…). The keys must keep that spelling to match the manager's fields.
        Fields(window.AddComponent<AbilityWindowManager>(),
            "horizontalLayout", Ui("AbilityGroups", t, 1500, 500).AddComponent<HorizontalLayoutGroup>(),
            "groupPrefab", Prefabs.AbilityGroupUI, "activeAbilityPrefab", Prefabs.ActiveAbilityUI,
            "passiveAbilityPrefab", Prefabs.PassiveAbilityUI, "lockAbilityIcon", Sprite("ability_lock"),
            "disablingObjectsWhenShowingWindow", hiddenWhileOpen,
            "activeOrPassiveText", Text("AbilityTypeText", t), "iconImage", Image("AbilityIcon", t),
            "nameText", Text("AbilityNameText", t, "", 600), "descText", Text("AbilityDescText", t, "", 800),
            "activateButton", Button("AbilityActivateButton", t), "unActivateButton", Button("AbilityDeactivateButton", t),
            "CancelButton", Button("AbilityCancelButton", t), "BuyButton", buy, "UpgradeButton", upgrade,
            "UpgradeHelpPanelButton", Button("UpgradeHelpPanelButton", helpPanel.transform, null, 500, 200),
            "NeedLevelParentObject", needLevel, "UpgradeHelpPanelObject", helpPanel,
            "NeedLevelText", Text("NeedLevelText", needLevel.transform), "CostText", Text("AbilityCostText", buy.transform),
            "UpgradeCostText", Text("AbilityUpgradeCostText", upgrade.transform));
        // The close toggle passes false and targets the same window that AbilitiesButton opens.
        Toggle("AbilitiesCloseButton", t, window, false);
    }
}
