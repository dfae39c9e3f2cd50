/*
 * Spawns actions for a character onto the shared ActionPanel, either on its own timer or when
 * forced from outside. Update counts spawnTimer down while the character is not stunned, and calls
 * SpawnAction once the timer reaches zero. SpawnAction filters the action list by enemy level and
 * by how many copies the panel already holds. It shuffles special and normal candidates
 * separately, puts special ones first and rolls each one's spawn chance in turn, falling back to
 * defaultAction. The needed references are looked up in Awake.
 */
using System.Collections.Generic;

using UnityEngine;

[RequireComponent(typeof(Character))]
public class BasicCharacterBehavior : MonoBehaviour, ICharacterBehavior
{
    [SerializeField] protected Action defaultAction;
    [SerializeField] protected List<Action> actions;
    protected float spawnTimer;

    protected BaseGameController gameController;
    protected ActionPanel actionPanel;
    protected Character character;

    public virtual List<Action> Actions { get => actions; private set => actions = value; }

    /// <summary>
    /// Forces one spawn outside the timer unless the character is stunned; a forced spawn leaves
    /// spawnTimer unchanged.
    /// </summary>
    public virtual void TryToCreateBonusAction()
    {
        if (character.IsStunned)
        {
            return;
        }

        SpawnAction(true);
    }

    protected virtual void SpawnAction(bool isForceSpawn)
    {
        bool canSpawn = false;

        if (spawnTimer <= 0)
        {
            canSpawn = true;
        }
        if (character.IsStunned)
        {
            canSpawn = false;
        }
        if (canSpawn || isForceSpawn)
        {
            Action spawnedAction = defaultAction;

            List<Action> normalActions = new List<Action>();
            List<Action> specialActions = new List<Action>();

            foreach (var action in Actions)
            {
                bool isPossibleToSpawn = true;

                if (action.MinSpawnLevel > gameController.CurrentEnemyLevel)
                {
                    isPossibleToSpawn = false;
                }
                // With IsLimitedByCount, an action is skipped once the panel holds
                // MaxSameActionsCount of its Id, e.g. a limit of 2 with 2 already present.
                if (action.IsLimitedByCount && action.MaxSameActionsCount <= actionPanel.GetActionsCountById(action.Id))
                {
                    isPossibleToSpawn = false;
                }
                if (isPossibleToSpawn && action.IsSpecial)
                {
                    specialActions.Add(action);
                }
                else if (isPossibleToSpawn)
                {
                    normalActions.Add(action);
                }
            }

            if (normalActions.Count > 1)
            {
                Shuffle(normalActions);
            }

            if (specialActions.Count > 1)
            {
                Shuffle(specialActions);
            }

            //special actions is always first, so they have a priority
            normalActions.InsertRange(0, specialActions);

            foreach (var action in normalActions)
            {
                if (action.ChanceToSpawn == 0)
                {
                    continue;
                }
                float randomValue = UnityEngine.Random.Range(0f, 1f);
                // Each candidate gets its own roll, so with chances 0.5 and then 0.5 the first is
                // picked half the time, the second a quarter of the time, and defaultAction the
                // remaining quarter.
                if (action.ChanceToSpawn >= randomValue)
                {
                    spawnedAction = action;
                    break;
                }
            }

            actionPanel.SpawnAction(spawnedAction, character, isForceSpawn);
            if (!isForceSpawn)
            {
                // The next delay is a random value between the character's min and max spawn times
                // divided by the multiplier, e.g. 2 to 4 with multiplier 2 gives 1 to 2 seconds.
                spawnTimer = UnityEngine.Random.Range(character.MinActionSpawnTime, character.MaxActionSpawnTime) / character.ActionSpawnTimeMultiplier;
            }
        }
    }

    //https://stackoverflow.com/questions/273313/randomize-a-listt
    protected virtual void Shuffle<T>(List<T> list)
    {
        var count = list.Count;
        for (int i = 0; i < count; i++)
        {
            // Swaps slot i with a random slot from i to the end; the int overload of Random.Range
            // excludes its upper bound, so r stays within the list.
            var r = i + Random.Range(0, count - i);
            var tmp = list[r];
            list[r] = list[i];
            list[i] = tmp;
        }
    }

    protected virtual void Awake()
    {
        character = GetComponent<Character>();
        gameController = FindObjectOfType<BaseGameController>();
        actionPanel = FindObjectOfType<ActionPanel>();
    }
    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (spawnTimer <= 0)
        {
            SpawnAction(false);
        }
        if (!character.IsStunned)
        {
            spawnTimer -= Time.deltaTime;
        }
    }
}
