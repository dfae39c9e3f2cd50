/*
 * Shared base for hero and enemy combatants. It holds hit points, stun state and death handling,
 * and leaves max HP, the damage range and action spawn timing to subclasses. Awake caches scene
 * managers and child components, and Start fills HP to MaxHp. After that, MakeDamage, MakeHeal and
 * Stun change state through the CurrentHp and IsStunned setters. When HP drops below 1 the
 * character dies: it either uses up a one-time resurrect, or clears its owner's actions on the
 * ActionPanel and destroys itself after the die animation. Coroutines run the delayed un-stun,
 * resurrect and destroy steps.
 */
using UnityEngine;
using System.Collections;

public abstract class Character : MonoBehaviour
{

	[SerializeField]
	protected ActionOwner ownerType;
	[SerializeField]
	protected Transform floatingTextSpawnPos;
	[SerializeField]
	protected AnimationClip dieAnimation;
	[SerializeField]
	protected Vector2 spawnPosition;
	[SerializeField]
	protected GameObject stunEffectPrefab;

	protected ActionPanel actionPanel;
	protected BaseGameController gameController;
	protected BuffManager buffManager;
	protected BasicCharacterBehavior characterBehavior;

	protected Animator animator;
	[SerializeField]
	protected int attackAnimationCount = 1;
	protected AttackAnimationManager attackAnimationManager;

	protected GenericManager genericManager;

	protected Weapon weapon;

	protected float spawnTimer;		// Timer indicating how long it needs to wait until next spawn

	// Hit points
	protected float currentHp;

	// Stun
	protected bool isStunned;
	/// <summary>
	/// Set once the character dies without a resurrect; Die checks it so a second lethal hit does
	/// nothing.
	/// </summary>
	protected bool isDead;
	/// <summary>
	/// Time.time of the latest Stun call; UnStun compares against it so an older stun coroutine
	/// cannot end a newer stun.
	/// </summary>
	protected float lastStunTime;
	protected ParticleSystem stunEffectCreated;

	public abstract float MaxHp { get; }

	public abstract float MinDamage{ get; }

	public abstract float MaxDamage{ get; }

	public abstract float MaxActionSpawnTime{ get; }

	public abstract float MinActionSpawnTime{ get; }

	public abstract int MaxSpawnActionsCount{ get; }

	public abstract float ActionSpawnTimeMultiplier { get; }

	public FloatAction DamageTakenEvent;
	public FloatAction HealEvent;
	public VoidAction DieEvent;
	public VoidAction HpChangedEvent;

	public virtual ActionPanel ActionPanel{ get { return this.actionPanel; } }

	public virtual BaseGameController GameController{ get { return this.gameController; } }

	public virtual BuffManager BuffManager{ get { return this.buffManager; } }

	public virtual BasicCharacterBehavior CharacterBehaviour{ get { return this.characterBehavior; } }

	/// <summary>
	/// Every set raises HpChangedEvent, including the initial fill in Start and both assignments in
	/// a clamped MakeHeal.
	/// </summary>
	public virtual float CurrentHp
	{
		get
		{
			return this.currentHp;
		}
		protected set
		{
			this.currentHp = value;
			if (this.HpChangedEvent != null)
			{
				this.HpChangedEvent();
			}
		}
	}

	/// <summary>
	/// When true, the next Die call plays the die animation and returns to idle instead of dying,
	/// then clears this flag.
	/// </summary>
	public virtual bool Resurrect{ get; set; }

	public virtual bool IsStunned
	{
		get
		{
			return this.isStunned;
		}
		protected set
		{
			this.isStunned = value;
		}
	}

	public virtual bool IsDead
	{
		get{ return this.isDead; }
		protected set{ this.isDead = value; }
	}

	/// <summary>
	/// Random.Range(float, float) can return either bound, so MinDamage 3 and MaxDamage 7 give any
	/// value from 3 to 7; if min is 7 and max is 3, no roll happens and 7 is returned.
	/// </summary>
	public virtual float CharacterDamage
	{
		get
		{

			float minDamage = this.MinDamage;
			float maxDamage = this.MaxDamage;
			if (minDamage >= maxDamage)
			{
				return minDamage;
			}

			return Random.Range(minDamage, maxDamage);
		}
	}

	public virtual Transform FloatingTextSpawnPosTransform{ get { return this.floatingTextSpawnPos; } }

	public virtual Vector2 FloatingTextSpawnPos{ get { return this.floatingTextSpawnPos.position; } }

	/// <summary>
	/// The length of the serialized die clip is the wait before idling after a resurrect and before
	/// destroying the object.
	/// </summary>
	public virtual float TimeToDie{ get { return this.dieAnimation.length; } }

	public virtual Vector2 SpawnPosition{ get { return this.spawnPosition; } }

	public virtual Weapon Weapon
	{
		get { return this.weapon; }
		set { this.weapon = value; }
	}

	public virtual AttackAnimationManager AttackAnimationManager
	{
		get
		{
			return this.attackAnimationManager;
		}
		set
		{
			this.attackAnimationManager = value;
		}
	}

	// Makes damage to current Character
	public virtual float MakeDamage(float damage)
	{
		this.CurrentHp -= damage;
		this.PushAnimation();
		if (this.DamageTakenEvent != null)
		{
			this.DamageTakenEvent(damage);
		}

		// Any HP below 1 counts as dead, so 0.5 HP left still triggers the die animation and Die.
		if (this.CurrentHp < 1)
		{
			this.animator.Play("Die");	
			this.attackAnimationManager.TurnOffTrail();
			this.Die();

		}

		return damage;
	}

	// Heals current Character
	public virtual void MakeHeal(float hp)
	{
		this.CurrentHp += hp;

		// Clamps overheal: 90 HP healed by 30 with MaxHp 100 ends at 100, though HealEvent still
		// reports 30.
		if (this.CurrentHp >= this.MaxHp)
		{
			this.CurrentHp = this.MaxHp;
		}

		if (this.HealEvent != null)
		{
			this.HealEvent(hp);
		}
	}

	//Stuns current character
	public virtual void Stun(float duration)
	{
		// The stun effect is created once and reused; parenting with worldPositionStays false
		// places it at the floating-text anchor.
		if (this.stunEffectCreated == null)
		{
			this.stunEffectCreated = Instantiate(this.stunEffectPrefab, Vector2.zero, Quaternion.identity).GetComponent<ParticleSystem>();
			this.stunEffectCreated.gameObject.transform.SetParent(this.floatingTextSpawnPos, false);		
		}

		if (!this.stunEffectCreated.isPlaying)
		{
			this.stunEffectCreated.Play();
		}

		this.IsStunned = true;
		this.lastStunTime = Time.time;
		StartCoroutine(this.UnStun(duration));
	}

	public virtual void AttackAnimation()
	{
		animator.Play("Attack_0", 0, 0.0f);
	}

	public virtual void PushAnimation()
	{
		this.attackAnimationManager.TurnOffTrail();
		animator.Play("Pushed");
	}

	public virtual void Die()
	{
		if (this.IsDead)
		{
			return;
		}

		// DyingEvent fires on every Die call that gets past the dead check, including one used up
		// by a resurrect.
		this.OnDyingEvent();

		if (this.Resurrect)
		{
			this.animator.Play("Die");
			StartCoroutine(this.ResurrectAnimation());

			this.Resurrect = false;
		}
		else
		{
			this.IsDead = true;
			this.actionPanel.DestroyAllActionsByOwner(this.ownerType);
			StartCoroutine(this.DestroyWithAnimation());
			if (this.DieEvent != null)
			{
				this.DieEvent();
			}
		}

	}

	public event VoidAction DyingEvent;

	protected void OnDyingEvent()
	{
		if (this.DyingEvent != null)
		{
			this.DyingEvent();
		}
	}

	protected virtual IEnumerator ResurrectAnimation()
	{
		yield return new WaitForSeconds(this.TimeToDie);
		this.animator.Play("FightIdle");
	}

	protected virtual IEnumerator DestroyWithAnimation()
	{
		this.animator.Play("Die");
		yield return new WaitForSeconds(this.TimeToDie);

		Destroy(this.gameObject);
	}

	protected virtual IEnumerator UnStun(float duration)
	{
		yield return new WaitForSeconds(duration);

		// Example: a stun at t=10 for 3 s, then another at t=12 for 3 s. The first coroutine wakes
		// at 13 and sees 12+3-13=2, so the stun stays; the second wakes at 15, sees 0 and clears
		// it.
		if (this.lastStunTime + duration - Time.time < 0.1f)//if time is nearly run out
		{
			if (this.stunEffectCreated.isPlaying)
			{
				this.stunEffectCreated.Stop();
			}

			this.IsStunned = false;
		}

	}

	protected virtual void Awake() 
	{
		this.actionPanel = FindObjectOfType<ActionPanel>();
		this.gameController = FindObjectOfType<BaseGameController>();
		this.genericManager = FindObjectOfType<GenericManager>();
		this.buffManager = this.GetComponent<BuffManager>();
		this.characterBehavior = this.GetComponent<BasicCharacterBehavior>();
		this.animator = this.GetComponentInChildren<Animator>();
		this.attackAnimationManager = this.GetComponentInChildren<AttackAnimationManager>();
		this.weapon = this.GetComponentInChildren<Weapon>();
	}

	// Use this for initialization
	protected virtual void Start() 
	{
		// Subclasses whose MaxHp depends on other data must have that data ready before calling
		// this.
		this.CurrentHp = this.MaxHp;
	}

	// Update is called once per frame
	protected virtual void Update() 
	{

	}



}
