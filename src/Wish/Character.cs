/*
 * An Entity with an Animator field and an empty, overridable animation hook.
 */
using UnityEngine;
using Sirenix.Utilities;

namespace Wish
{
	public class Character : Entity {
		protected Animator _animator;
		
		protected virtual void HandleAnimations()
		{
		}
	}
}
