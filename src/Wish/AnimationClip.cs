using DG.Tweening;
using System;
using System.Collections.Generic;
using Doubled;
using Doubled.Attributes;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish {
    /**
     * An animation clip is a sequence of sprites played at a given frame rate.
     */
    [Serializable]
    [CreateAssetMenu(fileName = "Animation Clip", menuName = "Animation Clip", order = 1)]
    public class AnimationClip : ScriptableObject {
        [SerializeField]
        private float _frameRate;

        [SerializeField, PreviewField, Space] 
        private List<Sprite> _frames;

        
        
        public float FrameRate => _frameRate;
        
        public List<Sprite> Frames => _frames;
        
        
        
        /**
         * The time in seconds it takes to play this animation.
         */
        public float Duration => _frames.Count / _frameRate;
    }
}
