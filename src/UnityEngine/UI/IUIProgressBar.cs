/*
 * Contract for any UI element that exposes a readable and writable fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public interface IUIProgressBar
	{
		float fillAmount { get; set; }
	}
}
