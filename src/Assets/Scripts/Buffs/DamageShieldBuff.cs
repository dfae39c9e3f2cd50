/*
 * Gives the hero a shield that ends on the first damage taken or after a random delay; when the
 * delay runs out first, the shield deals its damage to the current enemy. Start recalculates the
 * hero's stats, shows a particle effect shared through a static field, starts the countdown
 * coroutine on the BuffManager and subscribes to the hero's damage event. Both endings go through
 * DestroyShield, which unsubscribes, clears Stats, recalculates the stats, hides the effect and
 * sets IsTimeOver.
 */
using System.Collections;
using UnityEngine;

public class DamageShieldBuff : IBuff
{
    /// <summary>
    /// Static, so one effect object is created once, parented to the hero, and reused by later
    /// shields.
    /// </summary>
    static ParticleSystem shieldEffect;
    GameObject shieldEffectPrefab;
    HeroStats stats = null;
    float damage;
    float minTimeToDestroy;
    float maxTimeToDestroy;
    bool isTimeOver = false;

    BaseGameController gameController;
    Coroutine startedCoroutine;
    BuffManager buffManager;
    GamePauseManager pauseManager;

    public DamageShieldBuff(GameObject shieldEffectPrefab, HeroStats stats, float damage, float minTimeToDestroy, float maxTimeToDestroy)
    {
        this.shieldEffectPrefab = shieldEffectPrefab;
        this.stats = stats;
        this.damage = damage;
        this.minTimeToDestroy = minTimeToDestroy;
        this.maxTimeToDestroy = maxTimeToDestroy;
    }

    public float Duration
    {
        get => 0f;
    }

    public string Id
    {
        // Shares this Id with ShieldBuff, so as non-stacking buffs each one replaces the other in
        // BuffManager.
        get => "ShieldBuff";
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
        get => isTimeOver;
        private set => isTimeOver = value;
    }

    public HeroStats Stats
    {
        get => stats;
    }

    public BuffType Type
    {
        get => BuffType.statBuff;
    }

    public void Start(BuffManager buffManager)
    {
        this.buffManager = buffManager;
        gameController = UnityEngine.Object.FindObjectOfType<BaseGameController>();
        pauseManager = UnityEngine.Object.FindObjectOfType<GamePauseManager>();

        gameController.Hero.CalculateCurrentStats();

        if (shieldEffect == null)
        {
            shieldEffect = UnityEngine.Object.Instantiate(shieldEffectPrefab, Vector2.zero, Quaternion.identity).GetComponent<ParticleSystem>();
            shieldEffect.transform.SetParent(gameController.Hero.transform, false);
        }
        else
        {
            shieldEffect.gameObject.SetActive(true);
            shieldEffect.Play();
        }

        startedCoroutine = buffManager.StartCoroutine(OnShieldDestroy(Random.Range(minTimeToDestroy, maxTimeToDestroy)));
        gameController.Hero.DamageTakenEvent += OnDamageTaken;
    }

    public void Remove()
    {
        // Ends the shield the same way as taking damage; the amount passed is not used.
        OnDamageTaken(0);
    }

    void OnDamageTaken(float damage)
    {
        buffManager.StopCoroutine(startedCoroutine);
        DestroyShield();
    }

    IEnumerator OnShieldDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // While paused, waits another full waitTime before checking again, so the hit lands only
        // after the game is unpaused.
        while (pauseManager.IsGamePaused)
        {
            yield return new WaitForSeconds(waitTime);
        }

        if (gameController.Enemy != null)
        {
            FloatingTextManager.Instance.CreateFloatingTextAt(damage.ToString(), gameController.Enemy.FloatingTextSpawnPos);
            gameController.Enemy.MakeDamage(damage);
        }

        DestroyShield();
    }

    void DestroyShield()
    {
        gameController.Hero.DamageTakenEvent -= OnDamageTaken;

        // Stats reads null from here on, before the hero's stats are recalculated.
        stats = null;
        gameController.Hero.CalculateCurrentStats();

        shieldEffect.Stop();
        shieldEffect.gameObject.SetActive(false);

        IsTimeOver = true;
    }
}
