/*
 * Shrinks the attached RectTransform's height to zero over time, then restores the height and
 * deactivates the object. Run starts the animation, and disabling the object passes the rect to
 * Notify.FreeSlide.
 */
using System.Collections;
using UnityEngine;

namespace UIWidgets
{
	/// <summary>
	/// SlideUp animation.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class SlideUp : MonoBehaviour
	{
		/// <summary>
		/// Use unscaled time for the animation.
		/// </summary>
		public bool UnscaledTime;

		RectTransform rect;

		void Awake()
		{
			rect = transform as RectTransform;
		}

		/// <summary>
		/// Run animation.
		/// </summary>
		public void Run()
		{
			StartCoroutine(StartAnimation());
		}

		IEnumerator StartAnimation()
		{
			yield return StartCoroutine(AnimationCollapse());

			gameObject.SetActive(false);
		}

		void OnDisable()
		{
			Notify.FreeSlide(rect);
		}

		IEnumerator AnimationCollapse()
		{
			float max_height = rect.rect.height;
			float speed = 200f;
			float time = max_height / speed;
			float end_time = GetTime() + time;
			while (GetTime() <= end_time)
			{
				// Progress is the elapsed share of the total time. At 200 units per second, a rect
				// 100 high collapses in 0.5 s and is 50 high after 0.25 s.
				float height = Mathf.Lerp(max_height, 0f, 1f - ((end_time - GetTime()) / time));
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				yield return null;
			}
			// The full height is put back before StartAnimation deactivates the object, so the
			// object has its full size again when it is re-enabled.
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, max_height);
		}

		float GetTime()
		{
			return UnscaledTime ? Time.unscaledTime : Time.time;
		}
	}
}
