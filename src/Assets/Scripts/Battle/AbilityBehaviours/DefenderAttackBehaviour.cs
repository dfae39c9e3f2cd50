/*
 * Grants the hero a timed damage resist each time the player destroys a default-attack action.
 * Awake subscribes ActivateResist to the ActionPanel's destroy event and StopEffect to the hero's
 * death. Start parents a copy of the shield particle effect under the hero's shield item. Each
 * activation writes resistDamage into the shared stats, recalculates the hero, and starts a
 * coroutine that clears the resist after duration unless a newer activation came in.
 */
using UnityEngine;
using System.Collections;

public class DefenderAttackBehaviour : AbilityBehaviour
{
    [SerializeField] private HeroStats stats;
    [SerializeField] private ParticleSystem shieldEffect;
    private ParticleSystem createdEffect;
    [SerializeField] private float resistDamage = 0.15f;
    [SerializeField] private float duration = 2f;
    private float lastTimeActivate;
    private ActionPanel actionPanel;
    private Hero hero;

    #region Methods
    public override HeroStats GetStats()
    {
        return stats;
    }

    #region Coroutines
    public void ActivateResist(Action action)
    {
        if(!action.IsDefaultAttack)
            return;

        stats.DamageResist = resistDamage;
        hero.CalculateCurrentStats();
        lastTimeActivate = Time.time;

        if(createdEffect != null && !createdEffect.isPlaying)
            createdEffect.Play();

        StartCoroutine(DeactivateResist());
    }

    private IEnumerator DeactivateResist()
    {
        yield return new WaitForSeconds(duration);
        // A later activation moves lastTimeActivate forward, so only the newest coroutine passes.
        // With duration 2 and activations at 10 and 11, the first resumes near 12 and sees 1, so
        // it skips. The second resumes near 13 and sees about 0, so it clears the resist.
        if(lastTimeActivate + duration - Time.time < 0.1f) // If don't have updates
        {
            StopEffect();
            stats.DamageResist = 0;
            hero.CalculateCurrentStats();
        }
    }

    private void StopEffect()
    {
        if(createdEffect != null && createdEffect.isPlaying)
            createdEffect.Stop();
    }

    #endregion Coroutines

    private void Awake()
    {
        actionPanel = FindObjectOfType<ActionPanel>();
        hero = FindObjectOfType<Hero>();
        actionPanel.ActionDestroyedByPlayerEvent += ActivateResist;
        hero.DieEvent += StopEffect;
    }

    private void Start()
    {
        if(shieldEffect != null)
        {
            createdEffect = Instantiate<GameObject>(shieldEffect.gameObject, Vector3.zero, Quaternion.identity).GetComponent<ParticleSystem>();
            createdEffect.gameObject.transform.SetParent(hero.ShieldItem.gameObject.transform, false);
            createdEffect.Stop();
        }
    }
    #endregion
}
