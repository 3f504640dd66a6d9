using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum StatType
	{
		WoodcuttingCrit,
		Mana,
		AttackSpeed,
		GoldPerCraft,
		Crit,
		StunChance,
		Accuracy,
		FlatDamage,
		AttackDamage,
		Knockback,
		HealthRegen,
		ManaRegen,
		MagicDamage,
		Defense,
		Power,
		Constitution,
		Dexterity,
		Speed,
		Gathering,
		Logging,
		Mining,
		Movespeed,
		Health,
		DamageReduction,
		MoneyPerDay,
		MiningCrit,
		Jump,
		LifeSteal,
		RomanceBonus,
		BonusFarmingEXP,
		BonusFishingEXP,
		BonusCombatEXP,
		BonusMiningEXP,
		BonusCraftingEXP,
		SmithingSkill,
		FarmingSkill,
		MiningSkill,
		ExplorationSkill,
		FishingSkill,
		BonusExperience,
	}
}
