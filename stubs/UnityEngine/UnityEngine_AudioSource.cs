// Stand-in for the Unity engine: AudioSource (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		public virtual AudioClip clip { get; set; }
		public virtual float volume { get; set; }
		public virtual float pitch { get; set; }
		public virtual bool loop { get; set; }
		public virtual float spatialBlend { get; set; }
		public virtual AudioRolloffMode rolloffMode { get; set; }
		public virtual float minDistance { get; set; }
		public virtual float maxDistance { get; set; }
		public virtual float dopplerLevel { get; set; }
		public virtual float spread { get; set; }
		public virtual void Play() { throw new System.NotImplementedException(); }
		public virtual void Play(ulong delay) { throw new System.NotImplementedException(); }
		public virtual void Stop() { throw new System.NotImplementedException(); }
		public virtual void PlayOneShot(AudioClip clip, float volumeScale) { throw new System.NotImplementedException(); }
	}
}
