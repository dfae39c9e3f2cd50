/*
 * Abstract Unity component whose subclasses each supply their own HeroStats through GetStats.
 */
using UnityEngine;

public abstract class AbilityBehaviour : MonoBehaviour
{
    public abstract HeroStats GetStats();
}
