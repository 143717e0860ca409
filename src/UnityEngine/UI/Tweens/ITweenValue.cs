/*
 * Contract for a tweened value: updates by eased percentage, plus a duration, a time-scale option,
 * a target check and a finish hook.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI.Tweens
{
	internal interface ITweenValue
	{
		void TweenValue (float floatPercentage);

		bool ignoreTimeScale { get; }
		float duration { get; }
		TweenEasing easing { get; }

		bool ValidTarget ();
		void Finished ();
	}
}
