/*
 * Serializable pair of critical-hit values, a damage multiplier and a chance, exposed through
 * plain get/set properties with no logic.
 */
using System;

[System.Serializable]
public class CritStat
{
    public CritStat() { }

    public float CritDamageMultiplayer
    {
        get { return critDamageMultiplayer; }
        set { critDamageMultiplayer = value; }
    }


    public float CritChance
    {
        get { return critChance; }
        set { critChance = value; }
    }

    [UnityEngine.SerializeField]
    float critDamageMultiplayer;

    [UnityEngine.SerializeField]
    float critChance;
}
