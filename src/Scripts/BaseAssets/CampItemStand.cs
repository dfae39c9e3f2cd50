using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// class responsible for item stand
/// 
/// </summary>
[RequireComponent(typeof(Button))]
public class CampItemStand : MonoBehaviour
{
    /// <summary>
    /// stand image
    /// </summary>
    [SerializeField] Image standImage;

    /// <summary>
    /// game object that shown if items sold out, hide item buy button, show sold out text, and show gray item image instead of prefab item
    /// </summary>
    [SerializeField]    GameObject soldOutStand;

    /// <summary>
    /// item stand
    /// </summary>
    [SerializeField] ItemStands itemStand;

    /// <summary>
    /// current item pref that lies on this stand
    /// </summary>
    private Item itemPrefab;

    /// <summary>
    /// camp item manager instance
    /// </summary>
    private CampItemManager campItemManager;

    /// <summary>
    /// button instance
    /// </summary>
    private Button itemButton;

    /// <summary>
    /// method for change items stand
    /// </summary>
    /// <param name="item"></param>
    public void SetItem(Item item)
    {
        itemPrefab = item;
        // Sized to the sprite's pixel rect so the stand shows the item at native size.
        standImage.sprite = item.Sprite;
        standImage.rectTransform.sizeDelta = new Vector2(item.Sprite.rect.width, item.Sprite.rect.height);
        standImage.color = item.Color;
    }

    /// <summary>
    /// hiding an stand and switch to othe visual components to reflect that items are sold out
    /// </summary>
    public void HideStand()
    {
        // soldOutStand must not be a child of this object, or deactivating this object below hides
        // it too.
        soldOutStand.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// trying to show item description window to buy an item
    /// </summary>
    void StandClicked()
    {
        // itemPrefab stays null until SetItem has been called.
        campItemManager.ShowItem(itemPrefab, itemStand);
    }

    /// <summary>
    /// assigning instances
    /// </summary>
    void Awake()
    {
        campItemManager = FindObjectOfType<CampItemManager>();
        itemButton = GetComponent<Button>();
    }

    /// <summary>
    /// subscribing onton buttons events
    /// </summary>
    void Start()
    {
        // Added in Start, after Awake has fetched the button.
        itemButton.onClick.AddListener(StandClicked);
    }
}
