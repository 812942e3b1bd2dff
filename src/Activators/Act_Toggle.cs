using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	/// <summary>
	/// Exits the active index and enters the new one, completing once both chained activations
	/// report back. -1 means none active.
	/// </summary>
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
			activeIndex = -1;
		}

		protected override void OnActivate(int activationIndex){
			
			// With sameIndexCloses, choosing the open index closes it.
			if(activeIndex == activationIndex && sameIndexCloses){
				activationIndex = -1;
			}

			// Requests during a toggle, or for the current index, complete immediately.
			if(!toggling && activeIndex != activationIndex){
				
				if(activationIndex >= -1 && activationIndex < toggleIndexes.Count){
					
					toggleCount = 0;
					
					if(activeIndex >= 0 && activeIndex < toggleIndexes.Count){
						toggleIndexes[activeIndex].onExitIndex.Activate (OnDoneToggling);
						toggleCount++;
					}
					
					if(activationIndex >= 0){
						toggleIndexes[activationIndex].onEnterIndex.Activate (OnDoneToggling);
						toggleCount++;
					}
					
					// If neither activation ran, toggleCount stays 0 and this never completes.
					activeIndex = activationIndex;
					toggling = true;
					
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
