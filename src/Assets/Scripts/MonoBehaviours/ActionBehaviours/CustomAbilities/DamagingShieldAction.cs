/*
 * A player spell that puts a damage-dealing shield buff on the hero, its strength taken from the
 * hero's minimum damage. The static spawnedTime is shared by every instance. Once any copy is
 * used, ChanceToSpawn blocks all copies until the longest shield time has passed. With no enemy
 * present, a click does nothing but still returns true.
 */
using UnityEngine;

public class DamagingShieldAction : Action
{
    protected static ParticleSystem effect;
    /// <summary>
    /// Time of the last use. It is static, so the spawn cooldown applies to every copy of this
    /// action.
    /// </summary>
    protected static float spawnedTime;

    [SerializeField]
    protected GameObject shieldEffectPrefab;
    [SerializeField]
    protected HeroStats shieldImmuneStats;
    [SerializeField]
    protected AudioClip useSound;
    [SerializeField]
    protected float minDamageMultiplier = 2f;
    [SerializeField]
    protected float minDestroyShieldTime = 3f;
    [SerializeField]
    protected float maxDestroyShieldTime = 8f;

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
            return ActionType.Spell;
        }
    }

    public override ActionExecuteGroupOrder ActionExecuteGroupOrder
    {
        get
        {
            return ActionExecuteGroupOrder.HeroActions;
        }
    }

    public override float ChanceToSpawn
    {
        get
        {
            // Spawning is blocked for maxDestroyShieldTime after the last use: used at 10 s with
            // an 8 s maximum, the chance stays 0 until the time passes 18 s.
            if (spawnedTime + maxDestroyShieldTime > Time.time)
            {
                return 0f;
            }
            else return base.ChanceToSpawn;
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
            float gainedDamage = gameController.Hero.MinDamage * minDamageMultiplier;
            // Starts the spawn cooldown read by ChanceToSpawn. The shield's damage is the hero's
            // minimum damage times the multiplier, so 15 times 2 gives 30.
            spawnedTime = Time.time;
            // add immune
            gameController.Hero.BuffManager.AddBuff(new DamageShieldBuff(shieldEffectPrefab, shieldImmuneStats, gainedDamage, minDestroyShieldTime, maxDestroyShieldTime));
            gameController.Hero.ComboAttackAnimation();
            // play sound
            gameController.AudioSource.PlayOneShot(useSound);
        }
        // Returns true whether or not an enemy was present.
        return true;
    }
}
