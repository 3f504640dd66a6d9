using System;
using System.Collections;
using System.Collections.Generic;
public enum Direction
{
	Any,
	North,
	South,
	East,
	West,
	Right,
	Left,
	MouseRight,
	MouseLeft,
	MouseUp,
	MouseDown,
	Up,
	Down,
}
