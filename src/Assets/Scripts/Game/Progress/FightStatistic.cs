/*
 * Records the highest super-ability point count the hero reaches: Start subscribes to the hero's
 * change event, and each change raises MaxComboPoints when the new count is higher.
 */
using UnityEngine;

public class FightStatistic : MonoBehaviour
{
    public int MaxComboPoints { get; private set; }

    private Hero hero;

    private void ChangeMaxComboPoints()
    {
        if(MaxComboPoints < hero.CurrentSuperAbilityPoints)
        {
            MaxComboPoints = hero.CurrentSuperAbilityPoints;
        }
    }

    private void Awake()
    {
        hero = FindObjectOfType<Hero>();
    }

    private void Start()
    {
        hero.SuperAbilityPointsChangedEvent += ChangeMaxComboPoints;
    }

}
