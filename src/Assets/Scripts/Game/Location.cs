/*
 * Inspector-configured data for one location; each property only reads or writes its serialized
 * field.
 */
using System.Collections.Generic;
using UnityEngine;

public class Location : MonoBehaviour
{
    [SerializeField]
    private int locationIndex;

    /// <summary>
    /// LocationManager uses the name as the key for the current location and the saved entries, so
    /// it must be unique.
    /// </summary>
    [SerializeField]
    private string locationName;

    /// <summary>
    /// Starting enemy level of a run here; GameController copies it into CurrentEnemyLevel.
    /// </summary>
    [SerializeField]
    private int locationLevel;

    /// <summary>
    /// Gold checked by LocationManager.CanBuyLocation and subtracted on purchase.
    /// </summary>
    [SerializeField]
    private int costToUnlock;

    /// <summary>
    /// Multiplies the gold from each kill in FightHeroProgressManager.AddGold.
    /// </summary>
    [SerializeField]
    private float goldEarnMultiplier = 1;

    /// <summary>
    /// Instantiated by GameController.Start as the fight background.
    /// </summary>
    [SerializeField]
    private GameObject backgroundPrefab;

    [SerializeField]
    private Sprite backgroundImage;

    /// <summary>
    /// Regular enemy prefabs; GameController picks one at random for non-boss levels.
    /// </summary>
    [SerializeField]
    private List<Enemy> enemies;

    /// <summary>
    /// Boss prefabs in order; the nth boss level uses index n−1 until the list runs out.
    /// </summary>
    [SerializeField]
    private List<Enemy> bosses;

    public int LocationIndex
    {
        get
        {
            return locationIndex;
        }
        set
        {
            locationIndex = value;
        }
    }

    public string LocationName
    {
        get
        {
            return locationName;
        }
        set
        {
            locationName = value;
        }
    }

    public int LocationLevel
    {
        get
        {
            return locationLevel;
        }
        set
        {
            locationLevel = value;
        }
    }

    public int CostToUnlock
    {
        get
        {
            return costToUnlock;
        }
        set
        {
            costToUnlock = value;
        }
    }

    public float GoldEarnMultiplier
    {
        get
        {
            return goldEarnMultiplier;
        }
        set
        {
            goldEarnMultiplier = value;
        }
    }

    public GameObject BackgroundPrefab
    {
        get
        {
            return backgroundPrefab;
        }
        set
        {
            backgroundPrefab = value;
        }
    }

    public Sprite BackgroundImage
    {
        get
        {
            return backgroundImage;
        }
        set
        {
            backgroundImage = value;
        }
    }

    public List<Enemy> Enemies
    {
        get
        {
            return enemies;
        }
        set
        {
            enemies = value;
        }
    }

    public List<Enemy> Bosses
    {
        get
        {
            return bosses;
        }
        set
        {
            bosses = value;
        }
    }
}
