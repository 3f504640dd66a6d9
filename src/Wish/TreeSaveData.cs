/*
 * Holds three per-tree flags as indexed virtual properties, which ZeroFormatter saves and restores
 * in index order.
 */
using UnityEngine;
using Steamworks;
using QFSW.QC;
using ZeroFormatter;
using System.IO.Compression;
using System;


namespace Wish{
  [ZeroFormattable]
  public class TreeSaveData{
    [Index(0)] public virtual bool fallen {get;set;}
    [Index(1)] public virtual bool cobweb {get;set;}
    [Index(2)] public virtual bool mushroom {get;set;}
  }
}
