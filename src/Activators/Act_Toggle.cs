/*
 * Keeps at most one entry of toggleIndexes open. Switching runs the old entry's exit activation
 * and the new entry's enter activation, and completes once both report done. Index -1 closes
 * everything, and sameIndexCloses turns a repeat of the open index into -1. A request made
 * mid-switch, or for the index already open, completes at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_Toggle : Activator {

		public List<ToggleIndex> toggleIndexes;
		public bool sameIndexCloses;
		
		protected int activeIndex;
		protected bool toggling;
		protected int toggleCount;
		
		[System.Serializable]
		public class ToggleIndex {
			
			public Activation onEnterIndex;
			public Activation onExitIndex;
			
		}

		void Awake(){
			// -1 means no entry is open.
			activeIndex = -1;
		}

		protected override void OnActivate(int activationIndex){
			
			if(activeIndex == activationIndex && sameIndexCloses){
				activationIndex = -1;
			}

			if(!toggling && activeIndex != activationIndex){
				
				if(activationIndex >= -1 && activationIndex < toggleIndexes.Count){
					
					// Counted before each starts, as either may complete at once; the extra count is
					// released once both have started.
					toggleCount = 1;
					toggling = true;
					
					if(activeIndex >= 0 && activeIndex < toggleIndexes.Count){
						toggleCount++;
						toggleIndexes[activeIndex].onExitIndex.Activate (OnDoneToggling);
					}
					
					if(activationIndex >= 0){
						toggleCount++;
						toggleIndexes[activationIndex].onEnterIndex.Activate (OnDoneToggling);
					}
					
					activeIndex = activationIndex;
					// Switching 0 to 2 counts 3: exit, enter and this call. The call here releases
					// the extra count, so the switch completes after both activations report done.
					OnDoneToggling (this);
					
				}
				
			}else{
				Complete ();
			}
			
		}
		
		public void OnDoneToggling(Activator activator){
			
			toggleCount--;
			
			if(toggleCount == 0){
				Complete ();
			}
			
		}
		
		protected override void OnComplete(){
			
			toggling = false;
			
		}
		
		protected override void OnCancel(){
			
		}

	}
}
