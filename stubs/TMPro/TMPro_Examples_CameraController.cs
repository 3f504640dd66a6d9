// Stand-in for TextMeshPro: CameraController (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro.Examples
{
	public partial class CameraController : MonoBehaviour
	{
		public enum CameraModes
		{
		}
	}
}
