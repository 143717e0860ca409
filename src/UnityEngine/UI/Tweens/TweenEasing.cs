using UnityEngine;

namespace UnityEngine.UI.Tweens
{
	/// <summary>
	/// The easing a tween value reports through ITweenValue.easing.
	/// </summary>
	public enum TweenEasing
	{
		Linear
	}
}
