// Stand-in for a small outside library: particleAttractorLinear: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
public partial class particleAttractorLinear : MonoBehaviour
{
	public Transform target;
}
