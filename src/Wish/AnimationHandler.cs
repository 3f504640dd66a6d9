using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Doubled;
using Doubled.Attributes;
using Sirenix.OdinInspector;


/**
 * The Animation Handler is a replacement for Unity's Animation module.
 * 
 * It is more of a director calling upon Animation Clips, which are 
 * ordered lists of sprites played at a certain frame rate, than
 * an animator.
 */
namespace Wish {
    /// <summary>
    /// Clips pushed onto the stack play once each and take priority over the current clip; when the
    /// stack is empty, the current clip loops.
    /// </summary>
    public class AnimationHandler : SerializedMonoBehaviour {
        [SerializeField]
        private Dictionary<string, AnimationClip> _animationClips = new Dictionary<string, AnimationClip>();
        
        private MeshGenerator _meshGenerator;
        private float _timeOnCurrentFrame;
        private AnimationClip _currentClip;
        private int _frameIndex;
        
        private Stack<string> _clipStack = new Stack<string>();

        
        
        /**
         * Get the required components at the start.
         */
        private void Awake() {
            _meshGenerator = GetComponent<MeshGenerator>();
            if (!_meshGenerator) {
                _meshGenerator = GetComponentInChildren<MeshGenerator>();
            }
        }

        
        
        /**
         * Each frame, we step the timer, and change the sprite shown
         * when necessary.
         */
        private void Update() {
            // A KeyNotFoundException is thrown if a pushed name is not among the clips.
            var usingClipStack = _clipStack.Count > 0;
            
            var activeClip = usingClipStack ? 
                             _animationClips[_clipStack.Peek()] :
                             _currentClip;

            if (activeClip == null) return;
            
            _meshGenerator.sprite = activeClip.Frames[_frameIndex];

            _timeOnCurrentFrame += Time.deltaTime;
            // Advances at most one frame per Update even if more time has built up; the leftover
            // time carries over.
            if (_timeOnCurrentFrame >= 1f / activeClip.FrameRate) {
                _timeOnCurrentFrame -= 1f / activeClip.FrameRate;
                _frameIndex = (_frameIndex + 1) % activeClip.Frames.Count;

                // A pushed clip is popped once it wraps back to frame 0. The next clip continues
                // from the same frame index and timer.
                if (usingClipStack && _frameIndex == 0) {
                    _clipStack.Pop();
                }
            }
        }


        
        /**
         * Sets the current animation clip to be played.
         */
        public void SetAnimation(string clipName) {
            // Setting the clip that is already playing does not restart it.
            if (_currentClip == _animationClips[clipName]) return;

            _currentClip = _animationClips[clipName];
            
            _timeOnCurrentFrame = 0;
            _frameIndex = 0;
            _meshGenerator.sprite = _currentClip.Frames[_frameIndex];
        }



        /**
         * Disable the current animation clip.
         */
        public void SetNoAnimation() {
            _currentClip = null;
            
            _meshGenerator.sprite = null;
        }
        

        
        /**
         * Overrides the current animation clip until it finishes.
         */
        public void PushAnimation(string clipName) {
            // Restarts the shared frame counter, which also affects the clip underneath once the
            // pushed clip is popped.
            _clipStack.Push(clipName);
            
            _timeOnCurrentFrame = 0;
            _frameIndex = 0;
            _meshGenerator.sprite = _animationClips[clipName].Frames[_frameIndex];
        }



        /**
         * Get the duration of an animation clip.
         */
        public float Duration(string clipName) => _animationClips[clipName].Duration;
    }
}
