/*
 * For every listed button, index 0 locks it, 1 unlocks it and 2 flips its lock. The change goes
 * through the locked property, so responses receive OnLock or OnUnlock only on a real change.
 * Every index completes at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Buttons2D {
	public class Act_LockButton : Activators.Activator {

		public List<Button2D> lockButtons;

		#region implemented abstract members of Activator
		protected override void OnActivate (int activationIndex)
		{
			
			switch(activationIndex){
				case 0:
					for(int a=0;a<lockButtons.Count;a++){
						lockButtons[a].locked = true;
					}
					break;
				case 1:
					for(int a=0;a<lockButtons.Count;a++){
						lockButtons[a].locked = false;
					}
					break;
				case 2:
					for(int a=0;a<lockButtons.Count;a++){
						lockButtons[a].locked = !lockButtons[a].locked;
					}
					break;
			}

			Complete ();

		}
		protected override void OnComplete ()
		{
			
		}
		protected override void OnCancel ()
		{
			
		}
		#endregion
	}
}
