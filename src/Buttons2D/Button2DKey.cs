/*
 * Each frame, unless the manager locks input or keyLocked is set, pressing key calls OnKeyTrigger
 * on this object's Button2D. Activation 0 frees the key, 1 locks it and 2 flips it.
 */
using UnityEngine;

namespace Buttons2D {
	public class Button2DKey : Activators.Activator {

		public KeyCode key;
		protected Button2D button;
		public bool keyLocked;
		
		void Awake(){
			
			button = gameObject.GetComponent<Button2D> ();
			
		}
		
		void Update(){
			
			if(!Button2DManager.manager.lockInput){
				if(!keyLocked && Input.GetKeyDown (key)){
					button.OnKeyTrigger ();
				}
			}
			
		}
		
		protected override void OnActivate(int activationIndex){
			
			switch(activationIndex){
				
				case 0:
					keyLocked = false;
					break;
				case 1:
					keyLocked = true;
					break;
				case 2:
					keyLocked = !keyLocked;
					break;
				
			}
			
			Complete ();
			
		}

	}
}
