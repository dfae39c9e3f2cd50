/*
 * Plays the named Animator state each time this object is enabled, on the first Animator on it or
 * its children.
 */
using UnityEngine;

public class PlayAnimationOnEnable : MonoBehaviour
{
    [SerializeField]
    private string animationName;

    private Animator animator;

    private void Awake()
    {
        this.animator = GetComponentInChildren<Animator>();
    }

    private void OnEnable()
    {
        this.animator.Play(animationName);
    }
}
