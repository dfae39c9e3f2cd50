/*
 * Owns one pool for Action objects and one for FloatingText objects; both are created in Awake and
 * are null before it runs.
 */
using UnityEngine;

public class PoolUnityObject : MonoBehaviour
{
    public PoolManager<Action> ActionPoolManager { get; private set; }
    public PoolManager<FloatingText> FloatingTextPoolManager { get; private set; }

    public void Awake()
    {
        this.ActionPoolManager = new PoolManager<Action>();
        this.FloatingTextPoolManager = new PoolManager<FloatingText>();
    }
}
