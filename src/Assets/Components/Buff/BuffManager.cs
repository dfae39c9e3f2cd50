/*
 * Holds the active buffs of the Character on the same object, starting each buff as it is added
 * and, every frame, calling Remove on each buff whose IsTimeOver reports true and dropping it from
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Character))]
public class BuffManager : MonoBehaviour
{
    List<IBuff> buffs = new List<IBuff>();
    Character character;

    public List<IBuff> Buffs { get => buffs; private set => buffs = value; }
    public Character Character { get => character; private set => character = value; }

    public void AddBuff(IBuff buff)
    {
        // A non-stacking buff replaces the first existing buff with the same Id.
        if (!buff.IsStacking)
        {
            RemoveBuffById(buff.Id);
        }

        Buffs.Add(buff);
        buff.Start(this);
    }
    public void RemoveBuffById(string id)
    {
        for (int i = 0; i < Buffs.Count; i++)
        {
            if (Buffs[i].Id == id)
            {
                Buffs[i].Remove();
                Buffs.RemoveAt(i);
                break;
            }
        }
    }

    void Awake()
    {
        Character = GetComponent<Character>();
    }
    void Update()
    {
        for (int i = 0; i < Buffs.Count; i++)
        {
            if (Buffs[i].IsTimeOver)
            {
                Buffs[i].Remove();
                Buffs.RemoveAt(i);
                // Steps back so the element shifted into slot i is checked too.
                i--;
            }
        }
    }
}
