// Stand-in for the Unity engine: KeyCode (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Equals,
		Escape,
		LeftShift,
		RightShift,
		I,
		Tab,
		Space,
		Mouse0,
		E,
		Return,
		Backspace,
		K,
		L,
		M,
		Alpha1,
		Alpha2,
		Alpha3,
		Alpha4,
		Alpha5,
		Alpha6,
		Alpha7,
		Alpha8,
		Alpha9,
		Alpha0,
		F1,
		F2,
		F3,
		F4,
		F5,
		F6,
		F7,
		Q,
		R,
		W,
		A,
		S,
		D,
		DownArrow,
		UpArrow,
		Comma,
		Period,
		LeftControl,
		Minus,
		F9,
		T,
	}
}
