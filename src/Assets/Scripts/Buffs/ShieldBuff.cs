/*
 * Gives the hero a shield that lasts until the hero takes damage or a random delay runs out,
 * whichever comes first. Start recalculates the hero's stats, shows a particle effect shared
 * across instances, starts the timeout coroutine on the BuffManager and subscribes to the hero's
 * damage event. Both endings stop the coroutine and go through DestroyShield, which undoes these
 * steps and sets IsTimeOver so that BuffManager drops the buff.
 */
using System.Collections;
using UnityEngine;

public class ShieldBuff : IBuff
{
    /// <summary>
    /// One effect object is created on first use, parented to the hero, and then toggled on and
    /// off.
    /// </summary>
    static ParticleSystem shieldEffect;
    GameObject shieldEffectPrefab;
    HeroStats stats = null;
    float minTimeToDestroy;
    float maxTimeToDestroy;
    bool isTimeOver = false;

    BaseGameController gameController;
    Coroutine startedCoroutine;
    BuffManager buffManager;

    public ShieldBuff(GameObject shieldEffectPrefab, HeroStats stats, float minTimeToDestroy, float maxTimeToDestroy)
    {
        this.shieldEffectPrefab = shieldEffectPrefab;
        this.stats = stats;
        this.minTimeToDestroy = minTimeToDestroy;
        this.maxTimeToDestroy = maxTimeToDestroy;
    }

    public float Duration
    {
        get => 0f;
    }

    public string Id
    {
        // Same Id as DamageShieldBuff, so a new shield of either kind replaces the other.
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
        gameController = Object.FindObjectOfType<BaseGameController>();

        gameController.Hero.CalculateCurrentStats();

        if (shieldEffect == null)
        {
            shieldEffect = Object.Instantiate(shieldEffectPrefab, Vector2.zero, Quaternion.identity).GetComponent<ParticleSystem>();
            shieldEffect.transform.SetParent(gameController.Hero.transform, false);
        }
        else
        {
            shieldEffect.gameObject.SetActive(true);
            shieldEffect.Play();
        }

        // The delay is a random float between the min and max times.
        startedCoroutine = buffManager.StartCoroutine(OnShieldDestroy(Random.Range(minTimeToDestroy, maxTimeToDestroy)));
        gameController.Hero.DamageTakenEvent += OnDamageTaken;
    }

    public void Remove()
    {
        OnDamageTaken(0);
    }

    IEnumerator OnShieldDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Remove();
    }

    void OnDamageTaken(float damage)
    {
        buffManager.StopCoroutine(startedCoroutine);
        DestroyShield();
    }

    void DestroyShield()
    {
        gameController.Hero.DamageTakenEvent -= OnDamageTaken;

        stats = null;
        gameController.Hero.CalculateCurrentStats();

        shieldEffect.Stop();
        shieldEffect.gameObject.SetActive(false);

        IsTimeOver = true;
    }
}
