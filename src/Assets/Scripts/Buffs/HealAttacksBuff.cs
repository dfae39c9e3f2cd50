/*
 * Heals the hero on each player damage action for a set time. Start subscribes to the hero's
 * pre-attack event and records the start time, Remove unsubscribes, and BuffManager removes the
 * buff once Duration seconds have passed.
 */
using UnityEngine;

public class HealAttacksBuff : IBuff
{
    float duration;
    float healMultiplier;
    float timeStarted;

    BaseGameController gameController;

    public HealAttacksBuff(float healMultiplier, float duration)
    {
        this.healMultiplier = healMultiplier;
        this.duration = duration;
    }

    public float Duration
    {
        get => duration;
    }

    public string Id
    {
        get => "HealAttacksBuff";
    }

    public bool IsPositive
    {
        get => true;
    }

    public bool IsStacking
    {
        get => false;
    }

    public bool IsTimeOver
    {
        // True once Time.time reaches timeStarted plus Duration.
        get => (timeStarted + Duration - Time.time) <= 0;
    }

    public HeroStats Stats
    {
        get => null;
    }

    public BuffType Type
    {
        get => BuffType.statBuff;
    }

    public void Start(BuffManager buffManager)
    {
        gameController = UnityEngine.Object.FindObjectOfType<BaseGameController>();

        gameController.Hero.PreAttackEvent += OnAttack;
        timeStarted = Time.time;
    }
    public void Remove()
    {
        gameController.Hero.PreAttackEvent -= OnAttack;
    }

    void OnAttack(Action action)
    {
        if (action.ActionOwner == ActionOwner.Player && action.ActionType == ActionType.Damage)
        {
            // The heal is a fraction of max HP, e.g. a multiplier of 0.05 with 200 max HP heals 10
            // per attack.
            float heal = (gameController.Hero.MaxHp * healMultiplier);
            gameController.Hero.MakeHeal(heal);
            FloatingTextManager.Instance.CreateGreenFloatingTextAt(heal.ToString(), gameController.Hero.FloatingTextSpawnPos);
        }
    }
}
