// Stand-in for the Unity engine: ParticleSystem (playing or not; emits nothing).
namespace UnityEngine
{
	public partial class ParticleSystem : Component
	{
		public virtual bool isPlaying { get; private set; }
		public virtual void Play() { isPlaying = true; }
		public virtual void Stop() { isPlaying = false; }
	}
}
