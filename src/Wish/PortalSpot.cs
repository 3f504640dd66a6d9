using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Marks where a scene portal stands; the prefab is held by Prefabs.
	/// </summary>
	public class PortalSpot : MonoBehaviour
	{
	}
}
