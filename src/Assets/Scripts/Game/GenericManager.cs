/*
 * Holds cross-scene progress flags and kill counts and persists them through DataManager's
 * GeneralMemento. Awake keeps the object alive across scene loads and finds DataManager; Start
 * then either creates and saves an empty memento or loads the saved one. Hard mode begins with the
 * first boss kill and switches the cursor speed and enemy action spawn-time multipliers from their
 * start values to their normal ones.
 */
using UnityEngine;

public class GenericManager : MonoBehaviour
{
    public bool IsHardWindowShown { get; set; }

    public bool IsTutorialCompleted { get; set; }

    public bool IsHardMode { get { return BossesKilled > 0; } }

    /// <summary>
    /// With the default values: 0.75 for the cursor and 1.3 for spawn time before any boss kill, 1
    /// for both afterwards.
    /// </summary>
    public float CursorMaxSpeedMultiplier { get { return IsHardMode ? normalCursorSpeedMultiplier : startCursorSpeedMultiplier; } }

    public float EnemyActionSpawnTimeMultiplier {  get { return IsHardMode ? normalEnemyActionSpawnTimeMultiplier : startEnemyActionSpawnTimeMultiplier; } }

    public int EnemiesKilled { get; set; }

    public int BossesKilled { get; set; }

    [SerializeField]
    private float startCursorSpeedMultiplier = 0.75f;

    [SerializeField]
    private float normalCursorSpeedMultiplier = 1f;

    [SerializeField]
    private float startEnemyActionSpawnTimeMultiplier = 1.3f;

    [SerializeField]
    private float normalEnemyActionSpawnTimeMultiplier = 1f;

    private DataManager dataManager;

    public void SaveMemento()
    {
        dataManager.Save.GeneralMemento.IsHardWindowShown = this.IsHardWindowShown;
        dataManager.Save.GeneralMemento.IsTutorialCompleted = this.IsTutorialCompleted;
        dataManager.Save.GeneralMemento.EnemiesKilled = EnemiesKilled;
        dataManager.Save.GeneralMemento.BossesKilled = BossesKilled;
        dataManager.SaveData();
    }

    private void LoadMemento()
    {
        IsHardWindowShown = dataManager.Save.GeneralMemento.IsHardWindowShown;
        IsTutorialCompleted = dataManager.Save.GeneralMemento.IsTutorialCompleted;
        EnemiesKilled = dataManager.Save.GeneralMemento.EnemiesKilled;
        BossesKilled = dataManager.Save.GeneralMemento.BossesKilled;
    }

    public void Awake()
    {
        // Runs before Start, so dataManager is set when Start reads the save.
        DontDestroyOnLoad(this);
        dataManager = FindObjectOfType<DataManager>();
    }

    public void Start()
    {
        // With no saved memento yet, the defaults are saved so that later loads find one.
        if (dataManager.Save.GeneralMemento == null)
        {
            dataManager.Save.GeneralMemento = new GeneralMemento();
            SaveMemento();
        }
        else
        {
            LoadMemento();
        }
    }
}
