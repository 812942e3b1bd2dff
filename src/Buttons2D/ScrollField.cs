/*
 * Each frame places scrollArea on the line through pointA, moving away from pointB as the slider's
 * percentage rises: at 0 it sits on pointA, at 1 one full axis length behind it.
 */
using UnityEngine;

namespace Buttons2D{
	public class ScrollField : MonoBehaviour {
		public Button2DR_Slider slider;
		public Transform pointA;
		public Transform pointB;
		
		public Transform scrollArea;
		
		void Update () {
			Vector3 scrollAxis = pointB.position - pointA.position;
			
			Vector3 desiredPoint = pointA.position - scrollAxis * slider.sliderPercentage;
			if(scrollArea.position != desiredPoint)
			{
				scrollArea.position = desiredPoint;
			}
		}
	}
}
