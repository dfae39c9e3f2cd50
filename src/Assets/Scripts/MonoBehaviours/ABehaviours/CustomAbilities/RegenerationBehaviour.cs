/*
 * Heals the hero a fixed fraction of max HP on a steady timer for as long as this component runs.
 * It adds no stats, so GetStats returns null.
 */
using System.Collections;
using UnityEngine;

public class RegenerationBehaviour : AbilityBehaviour
{
    [SerializeField]
    private float hpPerInterval = 0.003f;
    [SerializeField]
    private float intervalSec = 1f;
    private Hero hero;

    public override HeroStats GetStats()
    {
        return null;
    }

    private IEnumerator HealTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(intervalSec);
            // No heal is applied while the hero is below 1 HP, but the loop keeps waiting for the
            // next interval.
            if (hero.CurrentHp < 1)
            {
                continue;
            }
            // 0.003 of 1000 max HP gives 3 HP per one-second interval.
            float heal = hero.MaxHp * hpPerInterval;
            hero.MakeHeal(heal);
        }
    }

    private void Start()
    {
        hero = FindObjectOfType<Hero>();
        StartCoroutine(HealTimer());
    }
}
