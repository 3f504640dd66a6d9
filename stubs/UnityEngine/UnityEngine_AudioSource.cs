// Stand-in for the Unity engine: AudioSource (keeps its settings; playing from Play until Stop; sounds nothing).
namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		/// <summary>
		/// Only Stop clears isPlaying here; in Unity it also turns false once a clip that is not
		/// looping has played out.
		/// </summary>
		public virtual AudioClip clip { get; set; }
		public virtual float volume { get; set; } = 1f;
		public virtual float pitch { get; set; } = 1f;
		public virtual bool loop { get; set; }
		public virtual float spatialBlend { get; set; }
		public virtual AudioRolloffMode rolloffMode { get; set; }
		public virtual float minDistance { get; set; } = 1f;
		public virtual float maxDistance { get; set; } = 500f;
		public virtual float dopplerLevel { get; set; } = 1f;
		public virtual float spread { get; set; }
		public virtual bool isPlaying { get; private set; }
		internal AudioClip LastOneShot { get; private set; }
		public virtual void Play() { isPlaying = true; }
		public virtual void Play(ulong delay) { isPlaying = true; }
		public virtual void PlayDelayed(float delay) { isPlaying = true; }
		public virtual void Stop() { isPlaying = false; }
		public virtual void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
	}
}
