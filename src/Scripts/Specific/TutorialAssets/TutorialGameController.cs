using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class that controll almost all tutorial game stage
/// </summary>
public class TutorialGameController : BaseGameController
{
    /// <summary>
    /// field contain all prefabs that have to be spawn on tutorial
    /// </summary>
    [SerializeField]    private List<Enemy> enemies;

    /// <summary>
    /// value of moving to next enemy speed, same as move speed of background (need to syncronized)
    /// </summary>
    [SerializeField]    private float enemyMovingSpeed;

    /// <summary>
    /// transform of enemy spawn parent for structuring hierarchy
    /// </summary>
    [SerializeField]
    Transform enemySpawnParent;

    /// <summary>
    /// gameobject which is turned on when tutorial finished
    /// </summary>
    [SerializeField]
    private GameObject tutorialFinishedPanel;

    /// <summary>
    /// current stage
    /// </summary>
    public TutorialStage CurrentTutorialStage { get; private set; }

    /// <summary>
    /// is tutorial is finished
    /// </summary>
    public bool IsTutorialFinished
    {
        get { return isTutorialFinished; }
        private set { isTutorialFinished = value; }
    }

    /// <summary>
    /// the value how many enemy actions hero must block
    /// </summary>
    public int NeedBlockActions
    {
        get { return needBlockActions; }
    }

    /// <summary>
    /// how much enemy actions hero blocked
    /// </summary>
    public int CurrentBlockActions { get; private set; }


    /// <summary>
    /// the value how many enemy actions hero must block
    /// </summary>
    [SerializeField]    private int needBlockActions = 10;

    /// <summary>
    /// tell that hero is moving to enemy
    /// </summary>
    private bool isHeroMovingToEnemy;

    /// <summary>
    /// is tutorial is finished
    /// </summary>
    private bool isTutorialFinished;



    /// <summary>
    /// action panel 
    /// </summary>
    private ActionPanel actionPanel;

    /// <summary>
    /// manager of all generic objects
    /// </summary>
    private GenericManager genericManager;

    /// <summary>
    /// delegate void for change tutorial text depend on stage
    /// </summary>
    public event VoidAction UpdateTutorialTextEvent;

    /// <summary>
    /// delegate void for show message that hero can use combo attack
    /// </summary>
    public event VoidAction ShowUseComboAttack;

    /// <summary>
    /// delegate void for when enemy dies
    /// </summary>
    public event VoidAction EnemyDiesEvent;

    /// <summary>
    /// overrided method only for moving to new enemy without showing winWindow
    /// </summary>
    public override void UpgradeStat(StatUpgrades stat)
    {
        base.UpgradeStat(stat);

        StartCoroutine(MoveHeroToNextEnemy());
    }

    /// <summary>
    /// when player clicked ok in nice playing panel
    /// </summary>
    public void PlayerPressedOk()
    {
        IsTapToStart = false;

        if (isFirstStart)
        {
            isFirstStart = false;
        }

        PauseManager.StartGame(true);
    }

    /// <summary>
    /// coroutine for moving hero to new enemy
    /// </summary>
    private IEnumerator MoveHeroToNextEnemy()
    {
        if (!isFirstStart)
        {
            CurrentEnemyLevel++; 
        }

        float timeToMove = UnityEngine.Random.Range(2f, 3f);
        var enemyPrefab = GetEnemyPrefab();
        var distance = enemyMovingSpeed * timeToMove;

        //create and setup enemy gameobject
        CreateEnemy
        (
            enemyPrefab, 
            new Vector2(enemyPrefab.SpawnPosition.x + distance,
            enemyPrefab.SpawnPosition.y)
        );

        Enemy.gameObject.transform.SetParent(enemySpawnParent, false);
        Enemy.DyingEvent += OnEnemyDying;

        //start animations
        OnStartMovingBackgroundEvent();
        Hero.RunAnimation();

        //start moving
        isHeroMovingToEnemy = true;
        yield return new WaitForSeconds(timeToMove);
        OnStopMovingBackgroundEvent();
        Hero.IdleAnimation();

        //hero stopped
        isHeroMovingToEnemy = false;

        WaitForTap();
    }

    /// <summary>
    /// coroutine for displaying lose window
    /// </summary>
    private IEnumerator HeroDiesShowWindow()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// getting needed enemy prefab
    /// </summary>
    /// <returns>needed enemy with lvl</returns>
    private Enemy GetEnemyPrefab()
    {
        //if current lvl of enemies is biggest, give the last
        if(CurrentEnemyLevel - 1 >= enemies.Count)
        {
            return enemies[enemies.Count - 1];
        }

        return enemies[CurrentEnemyLevel - 1];
    }

    /// <summary>
    /// checking if hero had enough point to make super ability and if had do it
    /// or take the damage from enemy
    /// </summary>
    private void SuperAbilityOrPanish()
    {
        if (Hero.CurrentSuperAbilityPoints >= Hero.RequiredPointsToSuperAbility)
        {
            Hero.SuperAbility(Enemy);
        }

        else
        {
            Weapon enemyWeapon = Enemy.Weapon;
            if (enemyWeapon != null)
            {
                enemyWeapon.CreateEffectOnAttack(Hero.transform.position);
            }

            float heroGetDamage = Hero.MakeDamage(Enemy.CharacterDamage);

            if (heroGetDamage > 0)
            {
                FloatingTextManager.Instance.CreateRedFloatingTextAt(heroGetDamage.ToString("F1"), Hero.FloatingTextSpawnPos);
            }

            AudioSource.PlayOneShot(Hero.HurtSound);
            Enemy.AttackAnimation();
        }
    }

    /// <summary>
    /// coroutine for load next stage with some delay
    /// </summary>
    private IEnumerator TutorialNextStage()
    {
        //stop the game
        PauseManager.StopGame(0f, true);

        yield return new WaitForSeconds(0.1f);

        CheckTutorialStageWhenEnemyDies();

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(MoveHeroToNextEnemy());
    }

    /// <summary>
    /// checking stage and make to depend on it 
    /// </summary>
    private void CheckTutorialStageWhenEnemyDies()
    {
        switch (CurrentTutorialStage)
        {
            case TutorialStage.HeroActions:
                actionPanel.DestroyAllActionsByOwner(ActionOwner.Player);
                actionPanel.ActionDestroyedByPlayerEvent += OnBlockAction;
                Hero.GetComponent<BasicCharacterBehavior>().enabled = false;
                CurrentTutorialStage = TutorialStage.BlockEnemyActions;
                break;
            case TutorialStage.BlockEnemyActions:
                Hero.GetComponent<BasicCharacterBehavior>().enabled = true;
                break;
            case TutorialStage.WinBlockEnemy:
                CurrentTutorialStage = TutorialStage.GetCombo;
                Hero.IsComboPointsAdding = true;
                break;
            case TutorialStage.GetCombo: 
                break;
            case TutorialStage.MakeCombo:
                break;
            default:                    
                break;
        }
    }

    /// <summary>
    /// subscribed on ActionDestroyedByPlayerEvent
    /// block enemy action until block enough actions
    /// </summary>
    private void OnBlockAction(Action action)
    {
        if(CurrentBlockActions >= NeedBlockActions - 1)
        {
            Hero.GetComponent<BasicCharacterBehavior>().enabled = true;
            CurrentTutorialStage = TutorialStage.WinBlockEnemy;
            actionPanel.ActionDestroyedByPlayerEvent -= OnBlockAction;
        }
        else
        {
            CurrentBlockActions++;
        }

        OnUpdateTutorialText();
    }

    /// <summary>
    /// calling UpdateTutorialTextEvent event
    /// </summary>
    private void OnUpdateTutorialText()
    {
        if(UpdateTutorialTextEvent != null)
        {
            UpdateTutorialTextEvent();
        }
    }

    /// <summary>
    /// subscribed on enemy dying event
    /// making enemy immortal and heal him on last tutorial stages
    /// </summary>
    private void OnEnemyDying()
    {
        if (IsTutorialFinished)
        {
            return;
        }

        if (CurrentTutorialStage == TutorialStage.MakeCombo 
            || CurrentTutorialStage == TutorialStage.GetCombo)
        {
            Enemy.Resurrect = true;
            Enemy.MakeHeal(Enemy.MaxHp);
        }
    }

    /// <summary>
    /// subscribed on Action DestroyedByPlayerEvent
    /// </summary>
    private void OnAttack(Action action)
    {
        if(CurrentTutorialStage != TutorialStage.GetCombo
            || Hero.CurrentSuperAbilityPoints <= 1)
        {
            return;
        }

        if ((Hero.CurrentSuperAbilityPoints + 1) % Hero.RequiredPointsToSuperAbility == 0)
        {
            //parameterLess event since actions didn't click
            if(ShowUseComboAttack != null)
            {
                ShowUseComboAttack();
            }

            CurrentTutorialStage = TutorialStage.MakeCombo;
        }
    }

    /// <summary>
    /// subscribed on hero super ability event
    /// tutorial will be finished
    /// </summary>
    private void OnSuperAbility()
    {
        //tutorial is finishing, and enemy have to die
        IsTutorialFinished = true;
        Enemy.MakeDamage(Enemy.MaxHp); //for falling death animation

        PauseManager.ForceStopGame(true);

        tutorialFinishedPanel.SetActive(true);

        //delay next ad show by 2 seconds
        FindObjectOfType<AdManager>().SetTimeToNextAdShow(2f);

        //saving
        genericManager.IsTutorialCompleted = true;
        genericManager.SaveMemento();

        Debug.Log("Tutorial Finished");
    }

    /// <summary>
    /// overriding enemy dies method 
    /// </summary>
    protected override void EnemyDies()
    {
        if (IsTutorialFinished)
        {
            return;
        }

        if (EnemyDiesEvent != null)
        {
            EnemyDiesEvent();
        }

        Enemy = null; //getterless reference from old enemy prefab

        StartCoroutine(TutorialNextStage());
    }

    /// <summary>
    /// overriding hero dies method
    /// </summary>
    protected override void HeroDies()
    {
        Hero.MakeHeal(Hero.MaxHp);
        Hero.Resurrect = true;
    }

    /// <summary>
    /// overriding method for don't start game after start points (tap to start)
    /// </summary>
    protected override void TapToStart()
    {

    }

    /// <summary>
    /// initializing values
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        genericManager = FindObjectOfType<GenericManager>();
        actionPanel = FindObjectOfType<ActionPanel>();

        //subscribing on events
        Hero.DyingEvent += HeroDies;
        Hero.SuperAbilityUsedEvent += OnSuperAbility;
        actionPanel.MissClickEvent += SuperAbilityOrPanish;
        actionPanel.ActionDestroyedByPlayerEvent += OnAttack;
    }

    /// <summary>
    /// starting game
    /// </summary>
    protected IEnumerator Start()
    {
        yield return new WaitForSeconds(0.01f);

        CurrentEnemyLevel = 1;
        StartCoroutine(MoveHeroToNextEnemy());
    }

    /// <summary>
    /// updating every frame
    /// </summary>
    protected override void Update()
    {
        base.Update();

        //update method for for moving enemy
        if (isHeroMovingToEnemy)
        {
            Enemy.transform.position = new Vector2
                    (
                        Enemy.transform.position.x - enemyMovingSpeed * Time.deltaTime,
                        Enemy.transform.position.y
                    );
        }
    }
}
