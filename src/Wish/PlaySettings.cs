/*
 * Holds play toggles in an asset created from the editor menu, and exposes the asset assigned to
 * the scene's manager through a static property.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
	[CreateAssetMenu(fileName = "PlaySettings", menuName = "Settings/PlaySettings", order = 11)]
	[Serializable]
	public class PlaySettings : ScriptableObject
	{
		public bool spawnEnemies;
		public bool spawnFish;
		public bool enableEmotes;
		public bool enableDayCycle;
		public bool requireBed;
		public bool skipEndOfDayScreen;
		public bool allowDeath;
		[EnumToggleButtons] public Speed DayCycleSpeed;
		
		public bool unlockAllSpells = true;

		/// <summary>
		/// The rate is 60 for x1 and scales linearly with the chosen multiplier, so x10 gives 600
		/// and x0 gives 0. Any other value falls back to 60.
		/// </summary>
		public float daySpeed => DayCycleSpeed switch
		{
			Speed.x0    => 0,
			Speed.x1    => 60,
			Speed.x10   => 600,
			Speed.x100  => 6000,
			Speed.x1000 => 60000,
			_           => 60
		};

	}

	public class PlaySettingsManager : SingletonBehaviour<PlaySettingsManager>
	{
		[SerializeField] private PlaySettings _playSettings;
		
		public static PlaySettings PlaySettings => Instance._playSettings;
	}
}
