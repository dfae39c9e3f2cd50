using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// class responsible for controlling item window at the camp
/// </summary>
public class CampItemManager : MonoBehaviour
{
    /// <summary>
    /// window that contain all window
    /// </summary>
    [SerializeField]
    RectTransform itemWindow;

    /// <summary>
    /// inner window with different size
    /// </summary>
    [SerializeField]
    RectTransform innerWindowWithSize;

    /// <summary>
    /// parent of stats lines
    /// </summary>
    [SerializeField]
    Transform statLinesContainer;

    /// <summary>
    /// prefab that describes attributes
    /// </summary>
    [SerializeField]
    DescriptionLine statLinePrefab;

    /// <summary>
    /// height of one stat line
    /// </summary>
    [SerializeField]
    int statLineHeight = 50;

    /// <summary>
    /// text of an item name
    /// </summary>
    [SerializeField]
    Text itemNameText;

    /// <summary>
    /// image of item
    /// </summary>
    [SerializeField]
    Image itemImage;

    /// <summary>
    /// button that buy an item
    /// </summary>
    [SerializeField]
    Button buyButton;
    
    /// <summary>
    /// text of buy button
    /// </summary>
    [SerializeField]
    Text buyText;

    /// <summary>
    /// close buttons list for linking to close method
    /// </summary>
    [SerializeField]
    List<Button> closeButtons;

    /// <summary>
    /// language manager
    /// </summary>
    LangManager langManager;

    /// <summary>
    /// camp shop instance
    /// </summary>
    CampShop campShop;

    /// <summary>
    /// default size of an inner window
    /// </summary>
    Vector2 defaultSize;

    /// <summary>
    /// current selected item prefab
    /// </summary>
    Item currentItemPrefab;

    /// <summary>
    /// current selected item stand
    /// </summary>
    ItemStands currentItemStand;

    /// <summary>
    /// showing an item and it's stats
    /// </summary>
    /// <param name="itemPrefab">shown item</param>
    public void ShowItem(Item itemPrefab, ItemStands stand)
    {
        // Stored for BuyItem, which acts on whatever item was shown last.
        currentItemPrefab = itemPrefab;
        currentItemStand = stand;

        //setting up equipment values
        itemWindow.gameObject.SetActive(true);
        // Legendary item names are shown as they are; all other names are localization keys.
        itemNameText.text = itemPrefab is LegendaryItem ? itemPrefab.ItemName : langManager.GetString(itemPrefab.ItemName);
        itemImage.sprite = itemPrefab.Sprite;
        itemImage.color = itemPrefab.Color;
        // Sized to the sprite's pixel rect so every item shows at native size.
        itemImage.rectTransform.sizeDelta = new Vector2(itemPrefab.Sprite.rect.width, itemPrefab.Sprite.rect.height);
        // Price is the stand cost times the item's multiplier, e.g. 100 × 2 shows as "<buy> 200".
        buyText.text = string.Format("{0} {1}", langManager.GetString("buy"), (campShop.GetCost(currentItemStand) * itemPrefab.CostMultiplayer));

        //resetting inner window (because it's container)
        innerWindowWithSize.sizeDelta = defaultSize;

        //destructing all old lines
        foreach (var line in statLinesContainer.gameObject.GetComponentsInChildren<DescriptionLine>())
        {
            // Destroy takes effect at the end of the frame, so the old lines are still present
            // while the new ones are added below.
            Destroy(line.gameObject);
        }

        //setting up all new lines
        foreach (ItemDescriptionLine line in itemPrefab.DescLines)
        {
            DescriptionLine instance = Instantiate(statLinePrefab);
            // worldPositionStays false keeps the prefab's local layout under the container.
            instance.transform.SetParent(statLinesContainer, false);
            // LineText items become the format arguments of the localized line string.
            instance.SetLine(line.LineIcon, string.Format(langManager.GetString(line.LangName), line.LineText.ToArray()));


            // The window grows one line height per stat, e.g. 3 lines at 50 add 150 to the default
            // height.
            innerWindowWithSize.sizeDelta += new Vector2(0, statLineHeight);
        }

    }

    /// <summary>
    /// hiding an item window
    /// </summary>
    public void HideWindow()
    {
        itemWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// buy item button presser
    /// </summary>
    void BuyItem()
    {
        // If the item can't be bought, the window stays open and nothing is purchased.
        if (!campShop.CanBuyIt(currentItemStand))
            return;

        HideWindow();
        campShop.BuyItem(currentItemPrefab, currentItemStand);
    }

    /// <summary>
    /// assigning buy buttons actions
    /// </summary>
    void Awake()
    {
        buyButton.onClick.AddListener(BuyItem);

        campShop = FindObjectOfType<CampShop>();
        langManager = FindObjectOfType<LangManager>();

        // Captured in Awake, before any ShowItem grows it, so every reset returns to the authored
        // size.
        defaultSize = innerWindowWithSize.sizeDelta;

        foreach (Button button in closeButtons)
        {
            button.onClick.AddListener(HideWindow);
        }
    }
}
