/*
 * Declares spell slot groups and a flags enum whose values combine bitwise. PowerCostInPct is 2 <<
 * 1, which is 4, and Passive | InstantCast is 3.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Tweens;

namespace UnityEngine.UI
{
	[Serializable]
	public enum UISpellSlot_Group
	{
		None = 0,
		ActionBar_Main = 1,
		ActionBar_Extra = 2
	}

	[Flags]
	public enum UISpellInfo_Flags
	{
		Passive = 1,
		InstantCast = 2,
		PowerCostInPct = 2 << 1
	}
}
