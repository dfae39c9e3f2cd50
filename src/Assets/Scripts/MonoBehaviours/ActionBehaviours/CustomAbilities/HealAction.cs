/*
 * A player heal spell that restores a fraction of the hero's max HP and plays a particle effect on
 * the hero. The effect is created on first use and kept in a static field shared by all instances.
 * It is parented to the hero, and later uses reactivate and replay it.
 */
using UnityEngine;

public class HealAction : Action
{
    /// <summary>
    /// Shared by all HealAction instances and null until the first use.
    /// </summary>
    protected static ParticleSystem effect;

    [SerializeField]
    protected GameObject healEffectPrefab;
    [SerializeField]
    protected AudioClip healSound;
    [SerializeField]
    protected float maxHpMultiplierToHeal = 0.2f;

    public override ActionMoveType ActionMoveType
    {
        get
        {
            return ActionMoveType.RandomPosition;
        }
    }

    public override ActionOwner ActionOwner
    {
        get
        {
            return ActionOwner.Player;
        }
    }

    public override ActionType ActionType
    {
        get
        {
            return ActionType.Heal;
        }
    }

    public override ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get
        {
            return ActionExecuteGroupOrder.HeroActions;
        }
    }

    public override bool OnDestroyTry(bool isForceDestroy)
    {
        return true;
    }

    public override bool OnClickAction()
    {
        if (gameController.Enemy != null)
        {
            // settings
            float heal = gameController.Hero.MaxHp * maxHpMultiplierToHeal;
            // play effect
            if (effect == null)
            {
                // On first use it is created at the origin and parented with worldPositionStays
                // false, so it sits at the hero's local origin.
                effect = Instantiate(healEffectPrefab, Vector2.zero, Quaternion.identity).GetComponent<ParticleSystem>();
                effect.transform.SetParent(gameController.Hero.transform, false);
            }
            else
            {
                // Reactivated in case it was disabled, then replayed.
                effect.gameObject.SetActive(true);
                effect.Play();
            }
            // The default 0.2 of 150 max HP heals 30, shown as "30.0".
            FloatingTextManager.Instance.CreateGreenFloatingTextAt(heal.ToString("F1"), gameController.Hero.FloatingTextSpawnPos);
            gameController.Hero.MakeHeal(heal);
            gameController.Hero.ComboAttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(healSound);
        }
        return true;
    }
}
