/*
 * Spins targetRotate around z while the button is hovered. Speed eases up to targetSpeed at
 * acceleration per second, keeps spinning for delayTime seconds after hover ends, then eases back
 * to zero.
 */
using UnityEngine;

public class BR_Rotate : Buttons2D.Button2DResponse {
	public Transform targetRotate;
	public float targetSpeed;
	public float acceleration;
	protected float speed;
	
	public float delayTime;
	protected float delay;
	protected bool spinning;
	
	void Update() {
		if(button.hoverOver) {
			spinning = true;
			delay = delayTime;
		}
		else if(delay > 0f) {
			delay -= Time.deltaTime;
			if(delay <= 0f) {
				spinning = false;
			}
		}
		
		if(spinning) {
			if(speed < targetSpeed) {
				speed = Mathf.MoveTowards(speed, targetSpeed, acceleration * Time.deltaTime);
			}
		}
		else {
			speed = Mathf.MoveTowards(speed, 0f, acceleration * Time.deltaTime);
		}
		
		if(speed != 0f) {
			targetRotate.Rotate( 0f,0f, speed * Time.deltaTime);
		}
		
	}
}
