// Stand-in for a small outside library: particleAttractorLinear (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;
public partial class particleAttractorLinear : MonoBehaviour
{
	public Transform target;
}
