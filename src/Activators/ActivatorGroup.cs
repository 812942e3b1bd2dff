/*
 * Starts a list of activators, each after its own delay measured from the group's activation. The
 * group completes when the number of done reports equals the list length. Update drives the timer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class ActivatorGroup : Activator {
		
		public List<DelayedActivation> activations;
		protected float runningTime;
		protected int activationsDone;
		
		
		[System.Serializable]
		public class DelayedActivation {
			
			public Activator activeThis;
			public float delay;
			public int activationIndex;
			[HideInInspector]
			public int status; //0 is not activated yet, 1 is activated, 2 is done
			
		}
		
		protected override void OnActivate(int activationIndex){
			
			runningTime = 0f;
			for (int a=0;a<activations.Count;a++){
				activations [a].status = 0;
			}
			activationsDone = 0;
			
			// Running the check at once starts zero-delay entries on the same frame.
			UpdateActivatorGroup ();
			
		}
		
		protected override void OnComplete(){
			
		}
		
		protected override void OnCancel(){
			
			for (int a=0;a<activations.Count;a++){
				if(activations[a].status == 1){
					activations[a].activeThis.Cancel ();
				}
			}
			
		}
		
		void Update(){
			UpdateActivatorGroup ();
		}
		
		protected void UpdateActivatorGroup(){
			
			if(activating){
				
				for (int a=0;a<activations.Count;a++){
					
					DelayedActivation d = activations [a];
					if(d.status == 0 && runningTime >= d.delay){
						d.activeThis.Activate (d.activationIndex, OnActivationDone);
						d.status = 1;
					}
					
				}
				
				// Time is added after the check, so an entry with delay 0.5 starts on the first
				// update once 0.5 seconds have built up.
				runningTime += Time.deltaTime;
			}
			
		}
		
		protected void OnActivationDone(Activator activator){
			
			for (int a=0;a<activations.Count;a++){
				
				DelayedActivation d = activations [a];
				// Entries are matched by activator, marking the first one that uses it; every
				// report still adds to the count.
				if(d.activeThis == activator){
					d.status = 2;
					break;
				}
				
			}
			
			activationsDone++;
			if(activationsDone == activations.Count){
				Complete ();
			}
			
		}
		
	}
}
