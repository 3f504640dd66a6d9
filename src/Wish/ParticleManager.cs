using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class ParticleManager : MonoBehaviour
	{
		public static ParticleManager Instance { get; set; }
		public virtual ParticleSystem expParticle { get; set; }
		public virtual ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position) { throw new System.NotImplementedException(); }
		public virtual ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position, float duration) { throw new System.NotImplementedException(); }
		public virtual ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position, float duration, Transform parent) { throw new System.NotImplementedException(); }
		public virtual void InstantiateAnimation(GameObject animation, Vector3 position) { throw new System.NotImplementedException(); }
		public virtual void InstantiateAnimation(GameObject animation, Vector3 position, float duration) { throw new System.NotImplementedException(); }
	}
}
