using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;

namespace Wish
{
	/// <summary>
	/// Has no members of its own.
	/// </summary>
	public class Door : MonoBehaviour {
	}
}
