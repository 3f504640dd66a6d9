// Stand-in for TextMeshPro: CameraController: the members the game uses.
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
