using UnityEngine;

namespace Wish
{
	/// <summary>
	/// A door within a scene: ScenePortalManager.Teleport moves the player to its target tile.
	/// </summary>
	public class Portal : MonoBehaviour
	{
		[SerializeField] private Vector2Int _location;

		public Vector2Int location => _location;
	}
}
