using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class, that responsible for drop down to switch different languages
/// </summary>
[RequireComponent(typeof(Dropdown))]
public class ChangeLanguageWithDropDown : MonoBehaviour
{
	/// <summary>
    /// drop down submodule
    /// </summary>
    Dropdown dropdown;

    /// <summary>
    /// lang manager
    /// </summary>
    LangManager langManager;

    /// <summary>
    /// change language with mmanager
    /// </summary>
    void ValueChanged(int value)
    {   
        // The dropdown index is cast straight to the enum, so option order must match enum values
        // 0..LangCount-1.
        langManager.SetLanguage((GameLanguages)value, true);
    }

    /// <summary>
    /// updates variants when we switch languages
    /// </summary>
    void UpdateValues()
    {
        dropdown.ClearOptions();

        for (int i = 0; i < LangManager.LangCount; i++)
        {
            // The enum member name doubles as the localization key for that language's label.
            string langName = System.Enum.GetName(typeof(GameLanguages), i);

            dropdown.options.Add(new Dropdown.OptionData(langManager.GetString(langName)));
        }
        
        int langIndex = (int)langManager.CurrentLanguage;
        // Assigning a different index fires onValueChanged and so ValueChanged.
        dropdown.value = langIndex;

        string name = System.Enum.GetName(typeof(GameLanguages), langIndex);
        // The caption is set explicitly because the options were just rebuilt.
        dropdown.captionText.text = langManager.GetString(name);
    }

    /// <summary>
    /// unsubscribe when object is being destroyed
    /// </summary>
    void OnDestroy()
    {
        langManager.LanguageChanged -= UpdateValues;
    }

    /// <summary>
    /// assign instances and subscribe on value changes
    /// </summary>
    void Awake () 
	{
        Debug.Log("DropDOwn");
        dropdown = GetComponent<Dropdown>();
        langManager = FindObjectOfType<LangManager>();

        dropdown.onValueChanged.AddListener(ValueChanged);
        // Paired with the removal in OnDestroy.
        langManager.LanguageChanged += UpdateValues;
    }

    /// <summary>
    /// initialize values
    /// </summary>
    void Start()
    {
        UpdateValues();
    }
}
