/*
 * Hero action source. At Start it gathers actions, behaviours and stats from the AbilityManager's
 * active abilities and merges the learnt actions with the default ones, which Actions then
 * returns. On the tap-to-start event it tops up the hero's actions on the ActionPanel to the
 * hero's starting count.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Hero))]
public class HeroBehavior : BasicCharacterBehavior
{
	protected Hero hero;
	protected AbilityManager abilityManager;

	protected List<Action> learntActions = new List<Action>();
	protected List<Action> combinedActions = new List<Action>();

	protected List<HeroStats> heroStats = new List<HeroStats>();

	public override List<Action> Actions
	{
		get
		{
			return this.combinedActions;
		}
	}

	public List<HeroStats> HeroStats
	{
		get
		{
			return this.heroStats;
		}
	}

	protected void CreateStartActions(bool isTapToStart)
	{
		// Example: 1 hero action on the panel and a starting count of 4 give -3, so three actions
		// are spawned; a surplus spawns nothing.
		int actionsToBeSpawned = this.actionPanel.GetActionsCountByExecuteGroup(ActionExecuteGroupOrder.HeroActions) - 
				this.hero.SpawnActionsCountAtBegin;

			if(isTapToStart && this.enabled)
			{
				while(actionsToBeSpawned <0)
				{
					this.SpawnAction(true);
					actionsToBeSpawned++;
				}
			}
	}

	protected override void Awake() 
	{
		base.Awake();
		this.hero = GetComponent<Hero>();
		this.abilityManager = FindObjectOfType<AbilityManager>();
		this.gameController.TapToStartEvent += this.CreateStartActions;
	}

	protected override void Start()
	{
		base.Start();
		if (this.abilityManager != null)
		{
			//Add ability actions.
			var activeAbilities = this.abilityManager.GetActiveAbilities();
			for (int i = 0; i < activeAbilities.Count; ++i)
			{
				var ability = activeAbilities[i].GetCurrentAbilityLevel().UsableAbility;
				this.learntActions.AddRange(ability.AbilityActions);
				for (int j = 0; j < ability.AbilityBehaviours.Count; ++j)
				{
					// Each behaviour is a fresh copy parented to the hero and added to
					// hero.AbilitiesBehaviours, where CalculateCurrentStats reads its stats.
					var behaviour = Instantiate(ability.AbilityBehaviours[j]);
					behaviour.transform.SetParent(this.hero.transform);
					this.hero.AbilitiesBehaviours.Add(behaviour);
				}

				if (ability.HeroStats != null)
				{
					this.heroStats.Add(ability.HeroStats);
				}
			}
		}
		//Combine default actions and action that comes from abilities.
		this.combinedActions.AddRange(this.actions);
		this.combinedActions.AddRange(this.learntActions);

		//Assign attacks according to types.
		for (int i = 0; i < this.learntActions.Count; ++i)
		{
			// If several learnt actions are default attacks, the last one wins.
			if(this.learntActions[i].IsDefaultAttack)
			{	
				this.defaultAction = this.learntActions[i];
			}
		}
	}

}
