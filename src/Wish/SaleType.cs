/*
 * Declares an empty enum in the global namespace, outside Wish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public enum SaleType
{
}
