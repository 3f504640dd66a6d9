/*
 * North, South, East and West are 0 to 3 and Any is 4; the other names are aliases of those four.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public enum Direction
{
	North,
	South,
	East,
	West,
	Any,
	Up = North,
	Down = South,
	Right = East,
	Left = West,
	MouseUp = North,
	MouseDown = South,
	MouseRight = East,
	MouseLeft = West,
}
