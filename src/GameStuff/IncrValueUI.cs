using UnityEngine;

namespace GameStuff
{
	/// <summary>
	/// Shows a number that counts up (or down) to its value instead of jumping there. Subclasses
	/// set value; showValue follows it at incrSpeed per second and showText shows showFinalValue,
	/// the whole number nearest showValue.
	/// </summary>
	public class IncrValueUI : MonoBehaviour
	{
		public SpriteText showText;

		/// <summary>
		/// How many units per second showValue moves toward value.
		/// </summary>
		public float incrSpeed = 100f;

		protected int value;
		protected float showValue;
		protected float showFinalValue;

		void Update()
		{
			if(showValue < value)
			{
				showValue = Mathf.Min(value, showValue + incrSpeed * Time.deltaTime);
			}
			else if(showValue > value)
			{
				showValue = Mathf.Max(value, showValue - incrSpeed * Time.deltaTime);
			}

			// Rounded through int so the text is always a plain whole number (never "-0").
			int whole = (int)(showValue < 0 ? showValue - 0.5f : showValue + 0.5f);

			// The text only changes when the whole number shown does.
			if(whole != showFinalValue)
			{
				showFinalValue = whole;

				if(showText != null)
				{
					showText.text = "" + showFinalValue;
				}
			}
		}
	}
}
