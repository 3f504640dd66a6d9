using UnityEngine;

namespace Wish
{
	/// <summary>
	/// An empty MonoBehaviour; adding it to an object adds no behaviour.
	/// </summary>
	public class PlayerAnimationController : MonoBehaviour
	{
	}
}
