/*
 * Turns the weapon trail effect on and off; the trail is found among the children on Awake or
 * replaced by SetTrail, and starts switched off either way.
 */
using Xft;

using UnityEngine;

public class AttackAnimationManager : MonoBehaviour
{
    [SerializeField] XWeaponTrail trail;

    public void TurnOnTrail()
    {
        if (trail != null)
        {
            trail.Activate();
        }
    }
    public void TurnOffTrail()
    {
        if (trail != null)
        {
            trail.Deactivate();
        }
    }
    public void SetTrail(XWeaponTrail trail)
    {
        this.trail = trail;
        TurnOffTrail();
    }

    void Awake()
    {
        trail = GetComponentInChildren<XWeaponTrail>();
        SetTrail(trail);
    }
}
