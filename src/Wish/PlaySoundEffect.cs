using UnityEngine;

namespace Wish
{
    /// <summary>
    /// Plays the assigned clip through AudioManager at the set volume when PlayAudioClip is called.
    /// </summary>
    public class PlaySoundEffect : MonoBehaviour
    {
        public AudioClip audioClip;
        public float volume = 0.25f;

        public void PlayAudioClip()
        {
            AudioManager.Instance.PlayAudio(audioClip, volume);
        }
    }
}
