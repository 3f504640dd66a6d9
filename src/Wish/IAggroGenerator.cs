/*
 * Requires implementers to expose their Transform through a read-only property.
 */
using UnityEngine;

namespace Wish
{
	public interface IAggroGenerator
	{
		Transform Transform { get; }
	}
}
