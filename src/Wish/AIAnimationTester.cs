/*
 * Hands this component's AI to every configured AnimationTest when enabled, so their Test calls
 * drive it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
  public class AIAnimationTester : MonoBehaviour
  {
    public List<AnimationTest> animations;
    public AI ai;
    void OnEnable()
    {
      foreach (AnimationTest animation in animations)
        animation.ai = ai;
    }
  }
}
