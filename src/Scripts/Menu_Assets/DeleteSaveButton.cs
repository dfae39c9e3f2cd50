using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class that responsible for deleting all progress in the game (before deleteing recreating all necessary sript managers
/// </summary>
[RequireComponent(typeof(Button))]
public class DeleteSaveButton : MonoBehaviour
{
    /// <summary>
    /// button instance
    /// </summary>
    private Button button;

    /// <summary>
    /// dataManager instance
    /// </summary>
    private DataManager dataManager;

    #region DONT_DESTROY_OBJ_FIELDS

    /// <summary>
    /// scene name that recreate all dontdestroy managers
    /// </summary>
    [SerializeField]    private string loadObjectsScene = "CreateObjects";

    /// <summary>
    /// tag of all DONT DESTROY object
    /// </summary>
    [SerializeField]    private string dontDestroyTag = "DontDestroy";

    #endregion DONT_DESTROY_OBJ_FIELDS

    /// <summary>
    /// delete save and destroy all dontdestroy objects
    /// </summary>
    private void DeleteSave()
    {
        // FindGameObjectsWithTag returns only active objects with this tag; untagged or inactive
        // managers survive.
        GameObject[] dontDestroyObjects = GameObject.FindGameObjectsWithTag(dontDestroyTag);

        for (int i = 0; i < dontDestroyObjects.Length; i++)
        {
            // Immediate destruction keeps the old managers from being found alongside the ones the
            // load scene creates.
            DestroyImmediate(dontDestroyObjects[i]);
        }

        // With the save gone, the recreated managers start from their defaults.
        dataManager.DeleteSave();

        //load scene that will recreate all managers
        UnityEngine.SceneManagement.SceneManager.LoadScene(loadObjectsScene);
    }

    /// <summary>
    /// assigning instances and subscribing to buttons event
    /// </summary>
    private void Awake()
    {
        dataManager = FindObjectOfType<DataManager>();
        button = GetComponent<Button>();

        button.onClick.AddListener(DeleteSave);
    }
}
