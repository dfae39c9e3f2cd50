/*
 * Saved copy of GenericManager's flags and kill counts, written by SaveMemento and read by
 * LoadMemento.
 */
using UnityEngine;

public class GeneralMemento
{
    public bool IsHardWindowShown { get; set; }

    public bool IsTutorialCompleted { get; set; }

    public int EnemiesKilled { get; set; }

    public int BossesKilled { get; set; }
}
