/*
 * Three dialogue tree types outside any namespace: DoubleTree, Single, SingleWithResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public enum DialogueTreeType
{
	DoubleTree,
	Single,
	SingleWithResponse,
}
