/*
 * Describes one animation to try on an AI: a looping entry sets a permanent state and facing, any
 * other plays its clip once. AIAnimationTester supplies the AI.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
  [System.Serializable]
  public class AnimationTest
  {
    public int animationState;
    public Direction direction;
    public bool loop;
    [HideIf("loop", true)] public AnimationClip animationClip;
    [HideInInspector] public AI ai;
    [Button] public void Test()
    {
      if (loop)
        ai.SetAnimationStatePermanent(animationState, direction);
      else
        ai.SetAnimationState(animationState, direction, animationClip, null);
    }
    /// <summary>
    /// Works like the inspector button but passes onComplete to the one-shot call. A looping state
    /// never invokes it here.
    /// </summary>
    public void Test(UnityAction onComplete = null)
    {
      if (loop)
        ai.SetAnimationStatePermanent(animationState, direction);
      else
        ai.SetAnimationState(animationState, direction, animationClip, onComplete);
    }
  }
}
