// Stand-in for Forge networking: MultiplayerMenu (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
public partial class MultiplayerMenu : MonoBehaviour
{
	public virtual void HostServer() { throw new System.NotImplementedException(); }
}
