/*
 * Button view of one Ability. Its setters update the icon, level text, active mark and selection
 * frame. A click raises OnAbilityUIClick with this view, so a listener can act on its Ability.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AbilityUI : MonoBehaviour
{
    [SerializeField]
    private Image abilityIconImage;

    [SerializeField]
    private Text levelText;

    [SerializeField]
    private GameObject activeMark;

    [SerializeField]
    private GameObject selectedFrame;

    public event System.Action<AbilityUI> OnAbilityUIClick;

    public Ability Ability { get; set; }

    public Sprite AbilityIcon
    {
        get
        {
            return this.abilityIconImage.sprite;
        }

        set
        {
            this.abilityIconImage.sprite = value;
        }
    }

    public string LevelText
    {
        get
        {
            return this.levelText.text;
        }

        set
        {
            this.levelText.text = value;
        }
    }

    public void SetActive(bool isActive)
    {
        this.activeMark.SetActive(isActive);
    }

    public void SetSelected(bool isSelected)
    {
        this.selectedFrame.SetActive(isSelected);
    }

    /// <summary>
    /// The null check skips raising the event when no one has subscribed.
    /// </summary>
    private void OnClick()
    {
        if (this.OnAbilityUIClick != null)
        {
            this.OnAbilityUIClick(this);
        }
    }

    /// <summary>
    /// Wiring the listener in Awake relies on RequireComponent, which puts a Button on this object.
    /// </summary>
    private void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(this.OnClick);
    }
}
