using UnityEngine;

namespace Buttons2D{
	/// <summary>
	/// Handle travels between pointA and pointB; the percentage runs from 0 at A to 1 at B.
	/// </summary>
	public class Button2DR_Slider : Button2DResponse {
		
		public Transform pointA;
		public Transform pointB;
		public Transform sliderHandle;
		public float moveHandleSpeed = 0.0f;
		
		public Camera parentCam;
		
		protected bool sliding = false;
		
		public float desiredHandlePerc = 0.0f;
		protected float handlePerc = 0.0f;
		
		public float sliderPercentage
		{
			get
			{
				return handlePerc;
			}
		}
		
		void Start () {
			if(parentCam == null)
			{
				parentCam = Camera.main;
			}
		}
		
		public override void OnLeftClick ()
		{
			base.OnLeftClick ();
			sliding = true;
		}
		public override void OnLeftClickUp ()
		{
			base.OnLeftClickUp ();
			sliding = false;
		}
		
		void Update () {
			SliderUpdate();
		}
		
		protected void SliderUpdate()
		{
			Vector3 sliderAxis = pointB.position - pointA.position;
			// A press the button dropped, as on hover off, ends the slide without a release.
			if(sliding && !button.clicked)
				sliding = false;
			if(sliding)
			{
				Vector3 mousePos = Vector3.zero;
				PlatformType pType = GameUtility.GetPlatform();
				switch(pType)
				{
				case PlatformType.PC:
					mousePos = parentCam.ScreenToWorldPoint(Input.mousePosition);
					break;
				case PlatformType.Mobile:
					mousePos = parentCam.ScreenToWorldPoint(button.touch.position);
					break;
				}
				desiredHandlePerc = PointToLinePercentage(pointA.position, pointB.position, mousePos);
			}
			
			// With moveHandleSpeed 0 the handle snaps to the desired point; with a positive speed it
			// eases toward it below. Both follow a scroll field that moves it when not dragging.
			if(moveHandleSpeed == 0.0f)
			{
				handlePerc = desiredHandlePerc;
				sliderHandle.position = pointA.position + sliderAxis * handlePerc;
			}
			
			if(moveHandleSpeed > 0.0f)
			{
				handlePerc = Mathf.Lerp(handlePerc, desiredHandlePerc, Time.deltaTime * moveHandleSpeed);
				sliderHandle.position = pointA.position + sliderAxis * handlePerc;
			}
		}
		
		/// <summary>
		/// Projects P onto line AB and returns the distance along it as a fraction of |AB|, clamped
		/// to the segment. Example: A(0,0), B(10,0), P(4,3) gives 0.4; P(-2,0) gives 0.
		/// </summary>
		public static float PointToLinePercentage(Vector3 A, Vector3 B, Vector3 P)
		{
			Vector3 AB = B-A;
		    float ab2 = AB.sqrMagnitude;
		    Vector3 AP = P-A;
		    float ap_ab = Vector3.Dot(AP, AB);
			
		    // isP is the foot of the perpendicular from P onto the line.
		    Vector3 isP = P - (AP - AB * (ap_ab/ab2));
			
		    // A foot before A clamps to A; one past B clamps to B. A zero-length AB divides by zero.
		    if (ap_ab < 0) {
		        isP = A;
		    }
		    else
		    if (ap_ab > ab2) {
		        isP = B;
		    }
			
		    return (isP - A).magnitude / AB.magnitude;
		}
		
		/// <summary>
		/// Sets both the target and the shown position, so the handle jumps without easing.
		/// </summary>
		public void SetSliderPosition(float percentage)
		{
			Vector3 sliderAxis = pointB.position - pointA.position;
			desiredHandlePerc = percentage;
			handlePerc = percentage;
			sliderHandle.position = pointA.position + sliderAxis * handlePerc;
		}
		
	}
}
