/*
 * Spawns visual effects for attacks, super attacks and blocks, reusing instances through
 * per-category pools. Each pool maps a prefab's name to the instances created from it.
 * CreateEffect picks a random prefab from the category and reactivates and moves the first
 * inactive instance, instantiating a new one only when every instance is active. Nothing here
 * deactivates instances, so an effect is reused only after it is turned off elsewhere.
 */
using Xft;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public List<GameObject> EffectsOnAttack
    {
        get { return effectsOnAttack; }
    }

    public List<GameObject> SuperEffectsOnAttack
    {
        get { return superEffectsOnAttack; }
    }

    public List<GameObject> BlockEffects
    {
        get { return blockEffects; }
    }

    public XWeaponTrail XWeaponTrail
    {
        get { return xWeaponTrail; }
    }

    [SerializeField]
    private List<GameObject> effectsOnAttack;
    [SerializeField]
    private List<GameObject> superEffectsOnAttack;
    [SerializeField]
    private List<GameObject> blockEffects;
    [SerializeField]
    private XWeaponTrail xWeaponTrail;

    private Dictionary<string, List<GameObject>> effectsOnAttacksPool;
    private Dictionary<string, List<GameObject>> superEffectsOnAttackPool;
    private Dictionary<string, List<GameObject>> blockEffectsPool;

    public void CreateEffectOnAttack(Vector2 spawnPos)
    {
        CreateEffect(spawnPos, EffectsOnAttack, effectsOnAttacksPool);
    }

    public void CreateSuperEffectOnAttack(Vector2 spawnPos)
    {
        CreateEffect(spawnPos, SuperEffectsOnAttack, superEffectsOnAttackPool);
    }

    public void CreateBlockEffect(Vector2 spawnPos)
    {
        CreateEffect(spawnPos, BlockEffects, blockEffectsPool);
    }

    void Awake()
    {
        // A pool is created only for a non-empty list; CreateEffect returns before touching the
        // pool when its list is empty, so a missing pool is never read.
        if (EffectsOnAttack.Count > 0)
        {
            effectsOnAttacksPool = new Dictionary<string, List<GameObject>>();
        }
        if (SuperEffectsOnAttack.Count > 0)
        {
            superEffectsOnAttackPool = new Dictionary<string, List<GameObject>>();
        }
        if (BlockEffects.Count > 0)
        {
            blockEffectsPool = new Dictionary<string, List<GameObject>>();
        }
    }

    private void CreateEffect(Vector2 spawnPos, List<GameObject> effects, Dictionary<string, List<GameObject>> pool)
    {
        if (effects.Count == 0)
        {
            return;
        }
        // Random.Range with int arguments excludes the upper bound, so each index from 0 to Count
        // - 1 can be chosen.
        GameObject effect = effects[Random.Range(0, effects.Count)];
        // Keyed by name, so two prefabs that share a name share one pool and reuse each other's
        // instances.
        if (!pool.ContainsKey(effect.name))
        {
            pool.Add(effect.name, new List<GameObject>());
        }

        for (int i = 0; i < pool[effect.name].Count; i++)
        {
            if (!pool[effect.name][i].activeInHierarchy)
            {
                pool[effect.name][i].SetActive(true);
                pool[effect.name][i].transform.position = spawnPos;
                return;
            }
        }

        pool[effect.name].Add(Instantiate(effect, spawnPos, Quaternion.identity));
    }
}
