/*
 * Serializable slot groups: None is zero and Inventory is one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[Serializable]
	public enum UIItemSlot_Group
	{
		None = 0,
		Inventory = 1
	}
}
