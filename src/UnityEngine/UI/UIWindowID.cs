/*
 * Identifies windows by fixed values, with None as the default zero.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Tweens;

namespace UnityEngine.UI
{
	public enum UIWindowID
	{
		None = 0,
		Custom = 1,
		Settings = 2,
		GameMenu = 3
	}
}
