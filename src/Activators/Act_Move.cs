/*
 * Moves the transform toward movePoints[index] in FixedUpdate at moveSpeed units per second, in
 * world or local space, and completes on arrival. Axes whose flag is off are never changed.
 * Indices offset by the point count, or a moveSpeed of 0, jump instantly. Only the gradual move
 * fires activateOnMovingDone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_Move : Activator {

		public float moveSpeed;
		public bool moveX = true;
		public bool moveY = true;
		public bool moveZ = true;
		public bool moveLocally;
		public List<Transform> movePoints;
		public Activation activateOnMovingDone;

		protected int previousTargetMove = -1;
		protected int targetMove = -1;
		
		#region REACT
		
		/// <summary>
		/// This Start replaces the base one, so it calls ActivatorStart itself after snapping to
		/// point 0.
		/// </summary>
		void Start(){

			InstantMove (0);

			ActivatorStart ();
		}

		protected override void OnActivate(int activationIndex){
			
			bool instantMove = false;
			// With 4 points, index 5 jumps instantly to point 1.
			if(activationIndex >= movePoints.Count && activationIndex < movePoints.Count * 2){
				activationIndex -= movePoints.Count;
				instantMove = true;
			}
			
			previousTargetMove = targetMove;
			targetMove = activationIndex;
			
			if(targetMove < 0 || targetMove >= movePoints.Count){
				Complete ();
			}else if(moveSpeed == 0f || instantMove){
				InstantMove (targetMove);
			}
			
		}

		protected void InstantMove(int moveIndex){
			
			if(moveIndex >= 0 && moveIndex < movePoints.Count){
				
				Vector3 position = movePoints[moveIndex].position;
				Vector3 currentPosition = transform.position;
				if(moveLocally){
					position = movePoints[moveIndex].localPosition;
					currentPosition = transform.localPosition;
				}
				
				// Copying the current coordinate into a disabled axis keeps that axis fixed.
				if(!moveX){
					position.x = currentPosition.x;
				}
				if(!moveY){
					position.y = currentPosition.y;
				}
				if(!moveZ){
					position.z = currentPosition.z;
				}
				
				if(!moveLocally){
					transform.position = position;
				}else{
					transform.localPosition = position;
				}
				
			}
			
			Complete ();
			
		}
		
		protected override void OnComplete(){
			// -1 marks no move pending, so a cancel right after the next activation has nothing to
			// return to.
			targetMove = -1;
		}
		
		protected override void OnCancel(){
			
			// Cancel puts back the earlier target and resumes moving, because ActivationDone has
			// already cleared activating.
			if(targetMove != previousTargetMove){
				targetMove = previousTargetMove;
				
				if(targetMove >= 0 && targetMove < movePoints.Count){
					activating = true;
				}
				
			}
			
		}
		
		void FixedUpdate(){
			MoveUpdate();
		}
		
		protected void MoveUpdate(){
			
			if(activating){
				
				if(targetMove >= 0 && targetMove < movePoints.Count){
					
					Vector3 target = movePoints[targetMove].position;
					Vector3 source = transform.position;
					if(moveLocally){
						target = movePoints[targetMove].localPosition;
						source = transform.localPosition;
					}
					
					if(!moveX){
						target.x = source.x;
					}
					if(!moveY){
						target.y = source.y;
					}
					if(!moveZ){
						target.z = source.z;
					}
					
					float distance = (source - target).sqrMagnitude;
					// The squared threshold 0.01 snaps the object once it is within 0.1 units;
					// speed 2 at a 0.02 fixed step moves 0.04 per step.
					if(distance > 0.01f){
						source = Vector3.MoveTowards(source, target, moveSpeed * Time.fixedDeltaTime);
					}
					
					distance = (source - target).sqrMagnitude;
					if(distance <= 0.01f){
						source = target;
						// Fires before Complete, so this activator's own callback runs after the
						// follow-up has started.
						activateOnMovingDone.Activate ();
						Complete ();
					}
					
					if(!moveLocally){
						transform.position = source;
					}else{
						transform.localPosition = source;
					}
					
				}else{
					activating = false;
				}
				
			}
			
		}
		
		#endregion
		
	}
}
