/*
 * Holds inspector-assigned prefabs, sprites, particle systems, audio clips and layer masks on a
 * single scene object that code reaches through Prefabs.Instance. SingletonBehaviour finds that
 * object the first time Instance is read. The fields carry no logic of their own, so any field
 * left unassigned in the scene reaches the code that uses it as null.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish
{
	/// <summary>
	/// Makes this component's Unity callbacks run before those of scripts with the default
	/// execution order.
	/// </summary>
	[DefaultExecutionOrder(-1000)]
	public class Prefabs : SingletonBehaviour<Prefabs>
	{
		public Player Player;

		public GameObject Pickup;
		public PortalSpot Portal;

		[Header("UI")]
		public ItemIcon ItemIcon;
		public WorldInteraction interaction;
		public Sprite heartUIEmote;

		[Header("Emotes")]
		public GameObject Heart;
		public AnimationClip HeartAnimation;
		public GameObject WeddingHeart;
		
		/// <summary>
		/// Each of the four quality objects and six rarity backgrounds is its own field, so adding
		/// a tier means adding a field here and assigning it in the scene.
		/// </summary>
		[Header("Icons")]
		public GameObject bronzeQuality;
		public GameObject silverQuality;
		public GameObject goldQuality;
		public GameObject legendaryQuality;
		public Sprite commonRarityBackground;
		public Sprite uncommonRarityBackground;
		public Sprite rareRarityBackground;
		public Sprite epicRarityBackground;
		public Sprite legendaryRarityBackground;
		public Sprite redRarityBackground;
		public GameObject wateringCanSlider;
		public Sprite coins;

		[Header("Particles")]
		public ParticleSystem spawnParticles;
		public ParticleSystem smallWaterDistortionRipples;
		public ParticleSystem verySmallWaterDistortionRipples;
		public ParticleSystem waterSplashParticles;
		public ParticleSystem manaGainParticles;
		public GameObject stunParticles;
		public ParticleSystem monsterSpawnParticles;
		public ParticleSystem fertilizedParticles;

		[Header("Audio")]
		public AudioClip crickets;
		public AudioClip cropHit;
		public AudioClip hoeHit;
		public AudioClip crossbowShoot;
		public AudioClip aggroSound;
		public AudioClip cropPopupSound;
		public AudioClip closeUISound;
		public AudioClip plantSeedsSound;
		public AudioClip errorSound;
		public AudioClip rustyKeySound;
		public AudioClip passOutSound;
		public AudioClip pickupSound;
		public AudioClip smallBiteSound;
		public AudioClip bigBiteSound;
		public AudioClip mushroomBounceSound;
		public AudioClip mailBoxOpenSound;
		public AudioClip shakeTreeSound;
		public AudioClip switchItemSound;
		public AudioClip addMoneySound;
		public AudioClip addTicketsSound;
		public AudioClip addOrbsSound;
		public AudioClip changeTabsSound;
		public AudioClip toggleQuestTrackerSound;
		public AudioClip assignSkillPointSound;

		[Header("LayerMasks")]
		public LayerMask wall;
		public LayerMask npcWander;
		public LayerMask interactables;
	}
}
