using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class, that responsible for all texts of the game in the chosen language
/// </summary>
public class LangManager : MonoBehaviour
{
    /// <summary>
    /// strings file: first line is a header, then "key;english text;russian text" per line
    /// </summary>
    [SerializeField]
    private TextAsset stringsFile;

    /// <summary>
    /// texts of every key, one per language
    /// </summary>
    private Dictionary<string, string[]> strings = new Dictionary<string, string[]>();

    /// <summary>
    /// manager responsible for saving and loading the game state
    /// </summary>
    private DataManager dataManager;

    /// <summary>
    /// event that is raised when the language is switched
    /// </summary>
    public event VoidAction LanguageChanged;

    #region properties

    /// <summary>
    /// count of the game languages
    /// </summary>
    public static int LangCount
    {
        get { return System.Enum.GetValues(typeof(GameLanguages)).Length; }
    }

    /// <summary>
    /// current language of the game
    /// </summary>
    public GameLanguages CurrentLanguage { get; private set; }

    #endregion properties

    /// <summary>
    /// text of the key in the current language (the key itself if there is no such text)
    /// </summary>
    /// <param name="key">key of the text in the strings file</param>
    public string GetString(string key)
    {
        string[] texts;
        if (strings.TryGetValue(key, out texts) && (int)CurrentLanguage < texts.Length)
        {
            return texts[(int)CurrentLanguage];
        }

        return key;
    }

    /// <summary>
    /// switch the language of the game
    /// </summary>
    /// <param name="language">new language</param>
    /// <param name="save">need or not to save the choice</param>
    public void SetLanguage(GameLanguages language, bool save)
    {
        CurrentLanguage = language;

        if (save)
        {
            SaveMemento();
        }

        if (LanguageChanged != null)
        {
            LanguageChanged();
        }
    }

    /// <summary>
    /// save manager state via memento pattern
    /// </summary>
    public void SaveMemento()
    {
        dataManager.Save.LangManagerMemento.Language = CurrentLanguage;
        dataManager.SaveData();
    }

    /// <summary>
    /// load manager state via memento pattern
    /// </summary>
    public void LoadMemento()
    {
        SetLanguage(dataManager.Save.LangManagerMemento.Language, false);
    }

    /// <summary>
    /// read all texts of the strings file
    /// </summary>
    private void LoadStrings()
    {
        string[] lines = stringsFile.text.Split('\n');

        //first line is a header
        for (int i = 1; i < lines.Length; i++)
        {
            string line = lines[i].TrimEnd('\r');
            if (line.Length == 0)
            {
                continue;
            }

            string[] cells = line.Split(';');
            string[] texts = new string[cells.Length - 1];
            System.Array.Copy(cells, 1, texts, 0, texts.Length);
            strings[cells[0]] = texts;
        }
    }

    /// <summary>
    /// applay special rules 
    /// this gameobject won't be destroyed during loading levels
    /// finding dataManager and reading texts
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        dataManager = FindObjectOfType<DataManager>();
        LoadStrings();
    }

    /// <summary>
    /// load state of memento or save a new one
    /// </summary>
    void Start()
    {
        if (dataManager.Save.LangManagerMemento == null)
        {
            dataManager.Save.LangManagerMemento = new LangManagerMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }
    }
}
