/*
 * Five emote types outside any namespace, Romantic at 0 through Sad at 4.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public enum EmoteType
{
	Romantic,
	Happy,
	Mad,
	Embarrassed,
	Sad,
}
