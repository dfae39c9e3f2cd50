/*
 * Player character whose stats are rebuilt into a HeroStats component from defaults, equipped
 * items, behaviour and ability stats and active buffs. Max HP and damage then add the hero's own
 * level upgrades on top. It also tracks super-ability points, which rise when the ActionPanel
 * reports an action destroyed by the player. They drop to zero when damage gets through or the
 * ability is used, and they switch the weapon effect on or off around the required threshold.
 * HeroItemSetter assigns the items and weapon in Awake, so Start can set the trail and compute
 * stats before the base Start fills HP.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Hero : Character
{

	[SerializeField]
	protected HeroStats defaultStats;

	[SerializeField]
	protected int hpLvlUpgrade;
	/// <summary>
	/// PreAttackReport zeroes this before raising PreAttackEvent, so handlers add bonus damage for
	/// that one attack.
	/// </summary>
	public float PreAttackBonusDamage { get; set; }
	[SerializeField]
	protected int minDamageLvlUpgrade;
	[SerializeField]
	protected int maxDamageLvlUpgrade;

	[SerializeField]
	protected int comboDamageLvlUpgrade = 1;
	[SerializeField]
	protected bool isComboPointsAdding = true;
	[SerializeField]
	protected bool isComboLosingWhenTakeDamage = true;

	[SerializeField]
	protected AudioClip blockSound;
	[SerializeField]
	protected AudioClip hurtSound;

	public event VoidAction SuperAbilityUsedEvent;
	public event VoidAction SuperAbilityPointsChangedEvent;
	public event VoidAction SuperAbilityPowerChangedEvent;
	public event VoidAction HpLevelUpgradeChangedEvent;
	public event VoidAction MinDamageLevelUpgradeChangedEvent;
	public event VoidAction MaxDamageLevelUpgradeChangedEvent;
	public event VoidAction UpdateUIEvent;
	public event ActionHandler PreAttackEvent;

	protected int currentSuperAbilityPoints;

	protected IComboAttack comboAttack;
	protected WeaponEffectManager weaponEffect;
	protected AudioSource runAudioSource;
	protected HeroUpgradeManager heroUpgradeManager;

	/// <summary>
	/// Added as a component on the first CalculateCurrentStats, then reset and refilled on every
	/// later call.
	/// </summary>
	protected HeroStats currentStats;
	protected HeroBehavior heroBehaviour;
	protected List<AbilityBehaviour> abilitiesBehaviours = new List<AbilityBehaviour>();

	protected Item weaponItem;
	protected Item shieldItem;

	protected LangManager langManager;

	public HeroStats DefaultStats
	{
		get { return this.defaultStats; }
	}

	public HeroStats CurrentStats
	{
		get
		{
			return this.currentStats;
		}
		protected set
		{
			this.currentStats = value;
		}
	}

	public Item WeaponItem
	{
		get{ return this.weaponItem; }
		set{ this.weaponItem = value;}
	}

	public Item ShieldItem
	{
		get{ return this.shieldItem; }
		set{ this.shieldItem = value;}
	}

	/// <summary>
	/// Takes the default-HP curve at the combined level U+C (hero upgrade plus stats upgrade),
	/// subtracts the curve at C alone and adds the stats' HP beyond the default. Example: default
	/// HP 100, U=2, C=0 and stats HP 100 give 100*2*1.2 - 0 + 0 = 240, then times HpMultiplayer.
	/// </summary>
	public override float MaxHp
	{
		get
		{
			float defaultHpMax = this.DefaultStats.Hp * 
				(this.HpLevelUpgrade + this.CurrentStats.HpLvlUpgrade) * 
				((this.HpLevelUpgrade + this.CurrentStats.HpLvlUpgrade) / 10f + 1);
			float defaultHpCurrent = this.DefaultStats.Hp * 
				this.CurrentStats.HpLvlUpgrade * (this.CurrentStats.HpLvlUpgrade / 10f + 1);
			float hpMaxWithUpgrade = defaultHpMax - defaultHpCurrent + this.CurrentStats.Hp - this.DefaultStats.Hp;

			return hpMaxWithUpgrade * this.CurrentStats.HpMultiplayer;
		}
	}

	/// <summary>
	/// Same curve shape as MaxHp applied to minimum damage, then scaled by the boss multiplier and
	/// the stats' own multiplier.
	/// </summary>
	public override float MinDamage
	{
		get
		{
			float minDamageWithUpgradesMax = this.DefaultStats.MinDamage * 
				(this.MinDamageLevelUpgrade + this.CurrentStats.MinDamageLvlUpgrade) * 
				((this.MinDamageLevelUpgrade + this.CurrentStats.MinDamageLvlUpgrade) / 10f + 1);
			float minDamageWithUpgradesCurrent = this.DefaultStats.MinDamage * this.CurrentStats.MinDamageLvlUpgrade *
				(this.CurrentStats.MinDamageLvlUpgrade / 10f + 1);
			float minDamageWithUpgrades = minDamageWithUpgradesMax - minDamageWithUpgradesCurrent
				+  this.CurrentStats.MinDamage - this.DefaultStats.MinDamage;
			
			return minDamageWithUpgrades * this.GetBossDamageMultiplier() * this.CurrentStats.MinDamageMultiplayer;
		}
	}

	public override float MaxDamage
	{
		get
		{
			float maxDamageWithUpgradesMax = this.DefaultStats.MaxDamage * 
				(this.MaxDamageLevelUpgrade + this.CurrentStats.MaxDamageLvlUpgrade) * 
				((this.MaxDamageLevelUpgrade + this.CurrentStats.MaxDamageLvlUpgrade) / 10f + 1);
			float maxDamageWithUpgradesCurrent = this.DefaultStats.MaxDamage 
				* this.CurrentStats.MaxDamageLvlUpgrade * (this.CurrentStats.MaxDamageLvlUpgrade / 10f + 1);
			float maxDamageWithUpgrades = maxDamageWithUpgradesMax - maxDamageWithUpgradesCurrent 
				+ this.CurrentStats.MaxDamage - this.DefaultStats.MaxDamage;
			
			// Adding MinDamage puts the computed upgrade span above the minimum, so
			// CharacterDamage rolls between MinDamage and MinDamage plus that span.
			return maxDamageWithUpgrades * this.GetBossDamageMultiplier() * this.CurrentStats.MaxDamageMultiplayer + this.MinDamage;
		}
	}

	public override int MaxSpawnActionsCount
	{
		get
		{
			return this.CurrentStats.MaxSpawnActionsCount; 
		}
	}

	public override float MaxActionSpawnTime
	{
		get
		{
			return this.CurrentStats.MaxActionSpawnTime;
		}
	}

	public override float MinActionSpawnTime
	{
		get
		{
			return this.CurrentStats.MinActionSpawnTime;
		}
	}

	public override float ActionSpawnTimeMultiplier
	{
		get
		{
			return this.CurrentStats.ActionSpawnTimeMultiplier;
		}
	}

	//Spawn action count when the last enemy dies and player again start a new battle
	public int SpawnActionsCountAtBegin
	{
		get
		{
			return this.CurrentStats.SpawnActionsCountAtBegin;
		}
	}

	public int ComboDamageLvlUpgrade
	{
		get
		{
			return this.comboDamageLvlUpgrade;
		}
		set
		{
			this.comboDamageLvlUpgrade = value;
			if (this.SuperAbilityPowerChangedEvent != null)
			{
				SuperAbilityPowerChangedEvent();
			}
		}
	}

	public float SuperAbilityDamage
	{
		get
		{
			return comboAttack.ComboAttackDamage;
		}

	}

	/// <summary>
	/// Every set notifies listeners and syncs the weapon effect. With 10 points required, setting
	/// 12 starts the effect if it is stopped, and setting 0 stops it if it is playing. weaponEffect
	/// is read without a null check, so WeaponEffect must already be assigned.
	/// </summary>
	public int CurrentSuperAbilityPoints
	{
		get
		{
			return this.currentSuperAbilityPoints;
		}
		protected set
		{
			this.currentSuperAbilityPoints = value;

			if (this.SuperAbilityPointsChangedEvent != null)
			{
				this.SuperAbilityPointsChangedEvent();
			}

			if (this.currentSuperAbilityPoints >= this.RequiredPointsToSuperAbility && !this.weaponEffect.isPlaying)
			{
				this.weaponEffect.PlayEffect();
			}
			else if (this.weaponEffect.isPlaying && this.currentSuperAbilityPoints < this.RequiredPointsToSuperAbility)
			{
				this.weaponEffect.StopEffect();
			}
		}
	}

	public int RequiredPointsToSuperAbility
	{
		get
		{
			return this.CurrentStats.RequiredPointsToSuperAbility;
		}

	}

	public float TimeToStopWhenSuperAbility
	{
		get
		{
			return this.comboAttack.TimeToStopWhenComboAttack;
		}

	}

	public float HealPowerMultiplayer
	{
		get{ return this.CurrentStats.HealPowerMultiplayer; }
	}

	public int HpLevelUpgrade
	{
		get
		{
			return this.hpLvlUpgrade;
		}
		set
		{
			// Heals by the gain in MaxHp, so the missing HP stays the same: if MaxHp goes from 240
			// to 360, 120 HP is added. A lower level gives a negative heal, which lowers current
			// HP.
			float hpBeforeIncrease = this.MaxHp;
			this.hpLvlUpgrade = value;
			float hpIncrease = this.MaxHp - hpBeforeIncrease;
			this.MakeHeal(hpIncrease);
			if (this.HpLevelUpgradeChangedEvent != null)
			{
				HpLevelUpgradeChangedEvent();
			}
		}
	}

	public int MinDamageLevelUpgrade
	{
		get
		{
			return this.minDamageLvlUpgrade;
		}
		set
		{
			this.minDamageLvlUpgrade = value;
			if (this.MinDamageLevelUpgradeChangedEvent != null)
			{
				MinDamageLevelUpgradeChangedEvent();
			}
		}
	}

	public int MaxDamageLevelUpgrade
	{
		get
		{
			return this.maxDamageLvlUpgrade;
		}
		set
		{
			this.maxDamageLvlUpgrade = value;
			if (this.MaxDamageLevelUpgradeChangedEvent != null)
			{
				MaxDamageLevelUpgradeChangedEvent();
			}
		}
	}

	  //This is needed to disable (in tutorial for example) combo points adding.
	public bool IsComboPointsAdding
	{
		get
		{
			return this.isComboPointsAdding;
		}
		set
		{
			this.isComboPointsAdding = value;
		}
	}

	public AudioClip BlockSound
	{
		get { return this.blockSound; }
	}

	public AudioClip HurtSound
	{
		get { return this.hurtSound; }
	}

	public WeaponEffectManager WeaponEffect
	{
		get{ return this.weaponEffect; }
		set{ this.weaponEffect = value; }
	}

	public List<AbilityBehaviour> AbilitiesBehaviours
	{
		get{ return this.abilitiesBehaviours; }
		set{ this.abilitiesBehaviours = value; }
	}

	protected override void Awake() 
	{
		// Runs the base lookups first; comboAttack and the run audio source must be on this same
		// GameObject.
		base.Awake();
		this.comboAttack = this.GetComponent<IComboAttack>();
		this.heroUpgradeManager = FindObjectOfType<HeroUpgradeManager>();
		this.heroBehaviour = this.GetComponent<HeroBehavior>();
		this.runAudioSource = this.GetComponent<AudioSource>();
		this.langManager = FindObjectOfType<LangManager>();
	}

	protected override void Start() 
	{
		// The trail comes from the weapon HeroItemSetter assigns in Awake. Stats are computed
		// before base.Start because it fills HP from MaxHp, which reads CurrentStats.
		this.AttackAnimationManager.SetTrail(this.weapon.XWeaponTrail);
		this.CalculateCurrentStats();
		base.Start();

		// Each action the player destroys adds AddPointsPerActive super-ability points.
		this.actionPanel.ActionDestroyedByPlayerEvent += this.AddSuperAbilityPoints;
		if (this.weaponEffect != null)
		{
			this.WeaponEffect.StopEffect();
		}

	}

	/// <summary>
	/// Replaces the base death: no IsDead flag, no DyingEvent, no resurrect check and no destroy.
	/// It only clears the hero's actions, plays the die animation and raises DieEvent, so it runs
	/// on every lethal hit.
	/// </summary>
	public override void Die()
	{
		this.actionPanel.DestroyAllActionsByOwner(this.ownerType);
		this.animator.Play("Die");

		if (this.DieEvent != null)
		{
			this.DieEvent();
		}

	}

	public override void AttackAnimation()
	{
		// Integer Random.Range excludes the upper bound, so attackAnimationCount 3 picks Attack_0,
		// Attack_1 or Attack_2.
		int randomAnimation = UnityEngine.Random.Range(0, this.attackAnimationCount);
		animator.Play(string.Format("Attack_{0}", randomAnimation), 0, 0.0f);
	}

	// Makes damage. Needed when enemy attacks player.
	public override float MakeDamage(float damage)
	{	
		//Calculate how much damage will be resist and reduce this damage
		float resistedDamage = Mathf.Clamp(damage * this.CurrentStats.DamageResist, 0, damage);
		// Example: 20 damage with DamageResist 0.25 resists 5 and deals 15. A resist of 1 or more
		// deals 0, and a negative resist is clamped so nothing is resisted.
		float currentDamage = damage - resistedDamage; 
		base.MakeDamage(currentDamage);
		// A fully resisted hit still reaches base.MakeDamage with 0, but the hero keeps combo
		// points.
		if (currentDamage > 0 && this.isComboLosingWhenTakeDamage)
		{//If damage got through and combo points are lost on hit - reset.
			this.CurrentSuperAbilityPoints = 0;
		}

		return currentDamage;
	}

	// Hero's participation in the attack. Use it for anything that should work before attack. E.g. increase attack by percent.
	public void PreAttackReport(Action action)
	{	
		PreAttackBonusDamage = 0;
		if(PreAttackEvent != null)
			PreAttackEvent(action);
	}

	// Calculates stats from all stats sources
	public void CalculateCurrentStats()
	{
		if (this.CurrentStats == null)
		{
			this.CurrentStats = this.gameObject.AddComponent<HeroStats>();
		}
		// Stats are rebuilt from scratch each time, so a removed buff or behaviour stops counting
		// on the next call.
		this.CurrentStats.ResetStats();
		this.CurrentStats.AddStats(this.DefaultStats);
		// Needs both items set by HeroItemSetter beforehand; ability stats count only if
		// HeroBehavior has already added them.
		this.CurrentStats.AddStats(this.ShieldItem.Stats);
		this.CurrentStats.AddStats(this.WeaponItem.Stats);

		//Add temporal stats from default behaviours
		for (int i = 0; i < this.heroBehaviour.HeroStats.Count;++i)
			this.CurrentStats.AddStats(this.heroBehaviour.HeroStats[i]);

		//Add temporal stats from ability behaviours
		for (int i = 0; i < this.abilitiesBehaviours.Count; ++i)
		{
			// Ability behaviours and buffs may return null stats, which are skipped.
			HeroStats stats = this.abilitiesBehaviours[i].GetStats();
			if (stats != null)
			{
				this.CurrentStats.AddStats(stats);
			}
		}

		//Add stats from buffs
		for (int i = 0; i < this.BuffManager.Buffs.Count; ++i)
		{
			HeroStats stats = this.BuffManager.Buffs[i].Stats;
			if (stats != null)
			{
				this.CurrentStats.AddStats(stats);
			}
		}

		// Listeners refresh the UI once per call, after the full rebuild.
		if (this.UpdateUIEvent != null)
		{
			this.UpdateUIEvent();
		}
	}

	// Resets current combo points to zero
	public void ResetSuperAbilityPoints()
	{
		this.CurrentSuperAbilityPoints = 0;
	}

	// Add combo points after attacking. Subscribed to ActionDestroyedByPlayerEvent.
	public void AddSuperAbilityPoints(Action action)
	{
		// While adding is disabled, neither overload adds points.
		if(!this.IsComboPointsAdding)
			return;
		this.CurrentSuperAbilityPoints += this.CurrentStats.AddPointsPerActive;
	}

	public void AddSuperAbilityPoints(int count)
	{
		if(!this.IsComboPointsAdding)
			return;
	
		this.CurrentSuperAbilityPoints += count;
	}

	// Use combo ability
	public void SuperAbility(Enemy enemy)
	{	
		this.attackAnimationManager.TurnOffTrail();
		// The ability runs as a coroutine while points are zeroed at once, which also stops the
		// weapon effect.
		StartCoroutine(this.comboAttack.UseAbility(enemy));
		this.CurrentSuperAbilityPoints = 0;

		if (this.SuperAbilityUsedEvent != null)
		{
			this.SuperAbilityUsedEvent();
		}
	}

	// The extra animation when hero dodge attack
	public void BlockAnimation(bool showBlockAnimationAndText = true)
	{
		// With no weapon, or when asked to stay quiet, only the Block animation plays.
		if (this.weapon != null && showBlockAnimationAndText)
		{
			this.weapon.CreateBlockEffect(this.transform.position);
			FloatingTextManager.Instance.CreateFloatingTextAt(this.langManager.GetString("block"), this.gameController.Hero.FloatingTextSpawnPos);
		}
		animator.Play("Block", 0, 0.0f);
	}

	// Starts running animation
	public void RunAnimation()
	{
		this.attackAnimationManager.TurnOffTrail();
		animator.Play("Run", 0, 0.0f);
		// The run sound starts with the run animation, and IdleAnimation stops it.
		this.runAudioSource.Play();
	}

	// Starts idle animation
	public void IdleAnimation()
	{
		animator.Play("FightIdle", 0, 0.0f);
		this.runAudioSource.Stop();
	}

	// Starts combo attack animation
	public void ComboAttackAnimation()
	{
		animator.Play("ComboAttack", 0, 0.0f);
	}

	//Take value and increase it if current enemy is a boss.
	private float GetBossDamageMultiplier()
	{
		// The multiplier applies only while the controller's current enemy exists and is tagged as
		// a boss; otherwise damage is unscaled.
		if (this.gameController.Enemy != null && this.gameController.Enemy.IsBoss)
		{
			return this.CurrentStats.BossDamageMultiplayer;
		}

		return 1;
	}
}
