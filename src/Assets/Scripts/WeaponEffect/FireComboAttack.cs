/*
 * Runs the hero's fire combo as a coroutine. It pauses the game and launches a fireball from a
 * fixed spawn position toward the enemy. After waiting TimeToStopWhenComboAttack seconds, it
 * explodes the fireball, shows the damage, resumes the game, pushes the action panel and damages
 * the enemy. Update moves the fireball each frame while isEffectMoving is set, at a speed chosen
 * so that it covers the distance in exactly that wait.
 */
using System.Collections;
using UnityEngine;

public class FireComboAttack : MonoBehaviour, IComboAttack
{
    public float ComboAttackDamage
    {
        // Suppose DefaultStats.ComboDamage is 2, there are 5 super points, the hero upgrade level
        // is 2 and the current-stats level is 1. Then before = 2*5*3*1.3 = 39 and without =
        // 2*5*1*1.1 = 11. With equal current and default combo damage and a multiplier of 1, the
        // result is 28. When both levels are 0, only the combo damage difference remains.
        get
        {
            float comboDamageBefore = hero.DefaultStats.ComboDamage *
                hero.CurrentSuperAbilityPoints *
                (hero.ComboDamageLvlUpgrade + hero.CurrentStats.ComboDamageLvlUpgrade) *
                ((hero.ComboDamageLvlUpgrade + hero.CurrentStats.ComboDamageLvlUpgrade) / 10f + 1);
            float comboDamageBeforeWithoutUpgrades = hero.DefaultStats.ComboDamage *
                hero.CurrentSuperAbilityPoints *
                hero.CurrentStats.ComboDamageLvlUpgrade *
                (hero.CurrentStats.ComboDamageLvlUpgrade / 10f + 1);
            return (comboDamageBefore - comboDamageBeforeWithoutUpgrades +
                hero.CurrentStats.ComboDamage - hero.DefaultStats.ComboDamage) *
                hero.CurrentStats.ComboDamageMultiplayer;
        }
    }

    public float TimeToStopWhenComboAttack
    {
        get { return timeToStopWhenComboAttack; }
        private set { timeToStopWhenComboAttack = value; }
    }

    [SerializeField]
    private GameObject fireballPrefab;
    [SerializeField]
    private GameObject explPrefab;
    [SerializeField]
    private Vector2 spawnPosition;
    [SerializeField]
    private float timeToStopWhenComboAttack;
    [SerializeField]
    private AudioClip castSound;
    [SerializeField]
    private AudioClip impactSound;

    private Hero hero;
    private BaseGameController gameController;
    private ActionPanel actionPanel;

    private GameObject effect;
    private Vector2 targetPosition;
    private Vector2 movingVector;
    private float velocity;

    private bool isEffectMoving;

    public IEnumerator UseAbility(Enemy enemy)
    {
        // Damage and text position are fixed before the wait, so changes during the flight don't
        // alter them. The text position comes from the controller's enemy, not from the enemy
        // argument.
        float damage = ComboAttackDamage;
        Vector2 textSpawnPos = gameController.Enemy.FloatingTextSpawnPos;

        gameController.PauseManager.StopGame(0f, true);

        effect = Instantiate(fireballPrefab, spawnPosition, fireballPrefab.transform.rotation);
        targetPosition = enemy.transform.position;
        // A distance of 6 over a time of 0.5 gives a speed of 12, so the fireball arrives as the
        // wait below ends.
        velocity = (targetPosition - spawnPosition).magnitude / timeToStopWhenComboAttack;
        movingVector = (targetPosition - spawnPosition).normalized;
        effect.transform.rotation = Quaternion.LookRotation(-movingVector, Vector2.up);
        isEffectMoving = true;

        hero.ComboAttackAnimation();
        gameController.AudioSource.PlayOneShot(castSound);

        yield return new WaitForSeconds(TimeToStopWhenComboAttack);

        gameController.AudioSource.PlayOneShot(impactSound);
        hero.IdleAnimation();

        isEffectMoving = false;
        Destroy(effect);
        Instantiate(explPrefab, targetPosition, explPrefab.transform.rotation);

        FloatingTextManager.Instance.CreateRareFloatingTextAt(damage.ToString("F1"), textSpawnPos);

        gameController.PauseManager.StartGame(true);

        actionPanel.PushAllActions();
        // Checked after the wait; Unity's overloaded null test also catches an enemy destroyed in
        // the meantime.
        if (enemy != null)
        {
            enemy.MakeDamage(damage);
        }
    }

    void Awake()
    {
        hero = GetComponent<Hero>();
        gameController = FindObjectOfType<BaseGameController>();
        actionPanel = FindObjectOfType<ActionPanel>();
    }

    void Update()
    {
        if (isEffectMoving && effect != null)
        {
            effect.transform.position += (Vector3)(movingVector * velocity) * Time.deltaTime;
        }
    }
}
