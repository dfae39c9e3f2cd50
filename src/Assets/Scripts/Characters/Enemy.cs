/*
 * Enemy stats that grow with the game controller's current enemy level and are scaled by
 * per-prefab inspector multipliers. Action spawn times follow a global multiplier from
 * GenericManager.
 */
using UnityEngine;

public class Enemy : Character {

	[SerializeField]
	protected int maxSpawnActionsCount = 6;
	[SerializeField]
	protected float minActionSpawnTime = 3;
	[SerializeField]
	protected float maxActionSpawnTime = 5;
	[SerializeField]
	protected float actionSpawnTimeMultiplier = 1;

	[SerializeField]
	protected float defaultHp = 40;
	[SerializeField]
	protected float defaultMinDamage = 3;
	[SerializeField]
	protected float defaultMaxDamage = 7;
	[SerializeField]
	protected float minDamageMultiplayer = 1;
	[SerializeField]
	protected float maxDamageMultiplayer = 1;
	[SerializeField]
	protected float hpMultiplayer = 1;

	[SerializeField]
	protected string enemyName = string.Empty;

	/// <summary>
	/// Example: defaultHp 40 at level 12 gives (int)(1.2)+1 = 2, so 40 + 40*12*2 = 1000 before
	/// hpMultiplayer; at level 0 it is just 40.
	/// </summary>
	public override float MaxHp
	{
		get
		{
			float hpMaxWithUpgrade = this.defaultHp + this.defaultHp 
				* this.GameController.CurrentEnemyLevel * ((int)(this.GameController.CurrentEnemyLevel/ 10f ) + 1);  
			
			return hpMaxWithUpgrade * this.hpMultiplayer;
		}
	}

	/// <summary>
	/// Scales as base times level times (level/10 + 0.9): base 3 at level 10 gives 3*10*1.9 = 57,
	/// and level 0 gives 0.
	/// </summary>
	public override float MinDamage
	{
		get
		{
			float minDamageWithUpgrades = this.defaultMinDamage *this.GameController.CurrentEnemyLevel
				*(this.GameController.CurrentEnemyLevel / 10f + 0.9f);

			return minDamageWithUpgrades * this.minDamageMultiplayer;
		}
	}

	public override float MaxDamage
	{
		get
		{

			float maxDamageWithUpgrades = this.defaultMaxDamage 
				* this.GameController.CurrentEnemyLevel * (this.GameController.CurrentEnemyLevel / 10f + 0.9f);  
			
			return maxDamageWithUpgrades * this.maxDamageMultiplayer;
		}
	}

	public override int MaxSpawnActionsCount
	{
		get
		{
			return this.maxSpawnActionsCount; 
		}
	}

	public override float MinActionSpawnTime
	{
		get
		{
			return this.minActionSpawnTime * this.genericManager.EnemyActionSpawnTimeMultiplier;
		}
	}

	public override float MaxActionSpawnTime
	{
		get
		{
			return this.maxActionSpawnTime * this.genericManager.EnemyActionSpawnTimeMultiplier;
		}
	}

	public override float ActionSpawnTimeMultiplier
	{
		get
		{
			return this.actionSpawnTimeMultiplier;
		}
	}

	public string EnemyName
	{
		get
		{
			return this.enemyName;
		}
	}

	/// <summary>
	/// Hero damage reads this through GetBossDamageMultiplier to decide whether to apply its boss
	/// bonus.
	/// </summary>
	public bool IsBoss
	{
		get
		{
			return (this.tag == "Boss");
		}
	}
}
