/*
 * Damages the BuffManager's character at a fixed interval for a set duration and skips ticks while
 * the game is paused. The buff stacks, so each application runs its own coroutine.
 */
using System.Collections;
using UnityEngine;

public class PoisonDebuff : IBuff
{
    float interval;
    float damageWithOneTick;
    float timeStarted;

    BuffManager buffManager;
    FloatingTextManager floatingTextManager;
    Coroutine createdCoroutine;

    public PoisonDebuff(float interval, float allPoisonDamage, float duration)
    {
        this.interval = interval;
        Duration = duration;
        // Total damage is split over duration/interval ticks, e.g. 30 over 3 seconds every 0.5
        // seconds gives 6 ticks of 5.
        damageWithOneTick = allPoisonDamage / (duration / interval);
    }

    public string Id => "PoisonDebuff";

    public bool IsPositive => false;

    public bool IsStacking => true;

    public HeroStats Stats => null;

    public BuffType Type => BuffType.poison;

    public float Duration { get; private set; }

    /// <summary>
    /// Counts as over from 0.1 seconds before the end, so in the example above the ticks at 0
    /// through 2.5 seconds run and the loop stops at about 3 seconds.
    /// </summary>
    public bool IsTimeOver => (timeStarted + Duration - Time.time) <= 0.1f;

    public void Start(BuffManager buffManager)
    {
        this.buffManager = buffManager;
        floatingTextManager = UnityEngine.Object.FindObjectOfType<FloatingTextManager>();

        timeStarted = Time.time;

        createdCoroutine = buffManager.StartCoroutine(InvokeWithInterval());
    }
    public void Remove()
    {
        buffManager.StopCoroutine(createdCoroutine);
    }

    IEnumerator InvokeWithInterval()
    {
        while (!IsTimeOver)
        {
            if (!buffManager.Character.GameController.IsGamePaused)
            {
                MakeDamage();
            }
            // Paused ticks are skipped rather than delayed, so pausing lowers the total damage
            // dealt.
            yield return new WaitForSeconds(interval);
        }
    }

    void MakeDamage()
    {
        buffManager.Character.MakeDamage(damageWithOneTick);
        floatingTextManager.CreateSmallABitRareFloatingTextAt(damageWithOneTick.ToString(), buffManager.Character.FloatingTextSpawnPos);
    }
}
