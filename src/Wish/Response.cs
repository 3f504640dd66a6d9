using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class Response
	{
		public StringFunction responseText;
		public UnityAction action;
		public virtual bool enabled { get; set; }
	}
}
