// Stand-in for Steamworks.NET: SteamManager (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
public partial class SteamManager : MonoBehaviour
{
	public static bool Initialized { get; set; }
}
