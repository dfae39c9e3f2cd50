/*
 * Keeps the game's single Save object in memory and moves it to and from an XML file under
 * Application.persistentDataPath. Awake loads the file if it exists, and falls back to a fresh
 * Save when the file is missing or reading it throws. Other components edit Save in memory, and
 * only SaveData writes it to disk.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public Save Save { get; private set; }

    [SerializeField]
    private string filename = "save.xml";

    /// <summary>
    /// Replaces the in-memory Save and writes it immediately, so the emptied state also survives a
    /// restart.
    /// </summary>
    public void DeleteSave()
    {
        Save = new Save();
        SaveData();
    }

    public void SaveData()
    {
        SaveData(GetPath());
    }

    public void LoadData()
    {
        LoadData(GetPath());
    }

    /// <summary>
    /// FileMode.Create truncates any existing file, so each save fully replaces the previous one.
    /// </summary>
    private void SaveData(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Save));
        using (FileStream file = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(file, Save);
        }
    }

    private void LoadData(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Save));
        using (FileStream file = new FileStream(path, FileMode.Open))
        {
            Save = serializer.Deserialize(file) as Save;
        }
    }

    private string GetPath()
    {
        return Path.Combine(Application.persistentDataPath, filename);
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Debug.Log(GetPath());

        // Any exception during loading, such as a malformed file, is logged and replaced by an
        // empty Save, so Save is non-null after Awake.
        try
        {
            if (File.Exists(GetPath()))
            {
                LoadData();
                Debug.Log("Loaded");
            }
            else
            {
                Debug.Log("NEW WTF");
                Save = new Save();
            }
        }
        catch (Exception e)
        {
            Save = new Save();
            Debug.Log(e.Message);
        }
    }
}
