/*
 * Base for scene controllers that hold the hero, the current enemy, pause and audio references,
 * and a tap-to-start state. Awake looks these up and subscribes HeroDies to the hero's death.
 * CreateEnemy instantiates an enemy, subscribes EnemyDies and raises EnemyCreatedEvent. Update
 * polls touches each frame and, while waiting for a tap, starts the game on a new touch when no UI
 * object is selected. Subclasses supply the death handlers and raise the level and background
 * events through the protected On methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BaseGameController : MonoBehaviour
{
    public event EnemyDelegate EnemyCreatedEvent;
    public event VoidAction EnemyLevelChangedEvent;
    public event VoidAction StartMovingBackgroundEvent;
    public event VoidAction StopMovingBackgroundEvent;

    public bool IsGamePaused => PauseManager.IsGamePaused;

    public event BoolDelegate TapToStartEvent;

    /// <summary>
    /// Setting this raises TapToStartEvent with the new value, even when the value has not changed.
    /// </summary>
    public bool IsTapToStart
    {
        get
        {
            return isTapToStart;
        }
        protected set
        {
            isTapToStart = value;
            if (TapToStartEvent != null)
            {
                TapToStartEvent(isTapToStart);
            }
        }
    }
    public bool IsFirstStart { get => isFirstStart; protected set => isFirstStart = value; }
    public bool IsRevived { get; set; }
    public Hero Hero { get; protected set; }
    public Enemy Enemy { get; protected set; }
    public AudioSource AudioSource { get => audioSource; }
    public LangManager LangManager { get; set; }
    public GamePauseManager PauseManager { get; protected set; }
    /// <summary>
    /// Read by character behaviors to filter which actions may spawn.
    /// </summary>
    public int CurrentEnemyLevel { get; protected set; }

    protected bool isTapToStart;
    protected bool isFirstStart = true;
    protected AudioSource audioSource;

    public virtual void UpgradeStat(StatUpgrades stat)
    {
        switch (stat)
        {
            case StatUpgrades.MaxHp:
                Hero.HpLevelUpgrade++;
                break;
            case StatUpgrades.MinDmg:
                Hero.MinDamageLevelUpgrade++;
                break;
            case StatUpgrades.MaxDmg:
                Hero.MaxDamageLevelUpgrade++;
                break;
            case StatUpgrades.FullHeal:
                // A full heal restores the hero by its max HP instead of raising a level.
                Hero.MakeHeal(Hero.MaxHp);
                break;
            case StatUpgrades.ComboDamage:
                Hero.ComboDamageLvlUpgrade++;
                break;
            default:
                break;
        }
    }

    public virtual void RessurectHero()
    {

    }

    protected virtual Enemy CreateEnemy(Enemy prefab)
    {
        // Uses the prefab's own spawn position.
        return CreateEnemy(prefab, prefab.SpawnPosition);
    }

    protected virtual Enemy CreateEnemy(Enemy prefab, Vector2 spawnPosition)
    {
        // The new enemy replaces Enemy, which buffs read as the current target.
        Enemy = Instantiate(prefab, spawnPosition, Quaternion.identity);
        Enemy.DieEvent += EnemyDies;

        OnEnemyCreatedEvent(Enemy);

        return Enemy;
    }

    protected virtual void WaitForTap()
    {
        IsTapToStart = true;
    }
    protected virtual void TapToStart()
    {
        if (!isTapToStart)
        {
            return;
        }

        bool tap = false;
        // Any touch that begins this frame counts as a tap.
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                tap = true;
            }
        }
        if (tap)
        {
            // A tap while a UI object is selected does not start the game.
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }

            IsTapToStart = false;
            PauseManager.StartGame(true);

            // isFirstStart is cleared on the first tap only and stays false afterwards.
            if (isFirstStart)
            {
                isFirstStart = false;
            }
        }
    }
    protected abstract void EnemyDies();
    protected abstract void HeroDies();

    protected virtual void OnEnemyCreatedEvent(Enemy enemy)
    {
        if (EnemyCreatedEvent != null)
        {
            EnemyCreatedEvent(enemy);
        }
    }

    protected virtual void OnEnemyLevelChangedEvent()
    {
        if (EnemyLevelChangedEvent != null)
        {
            EnemyLevelChangedEvent();
        }
    }

    protected virtual void OnStartMovingBackgroundEvent()
    {
        if (StartMovingBackgroundEvent != null)
        {
            StartMovingBackgroundEvent();
        }
    }

    protected virtual void OnStopMovingBackgroundEvent()
    {
        if (StopMovingBackgroundEvent != null)
        {
            StopMovingBackgroundEvent();
        }
    }
    protected virtual void Awake()
    {
        PauseManager = FindObjectOfType<GamePauseManager>();
        // Needs a scene object tagged MainAudio that has an AudioSource.
        audioSource = GameObject.FindGameObjectWithTag("MainAudio").GetComponent<AudioSource>();
        Hero = FindObjectOfType<Hero>();
        LangManager = FindObjectOfType<LangManager>();

        // Hero death is routed to the subclass's HeroDies.
        Hero.DieEvent += HeroDies;
    }

    protected virtual void Update()
    {
        TapToStart();
    }
}
