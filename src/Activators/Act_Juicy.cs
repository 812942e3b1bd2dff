/*
 * Wobbles the scale of the first child SpriteRenderer's transform with a sine wave on each of x
 * and y. Each axis has its own phase, frequency and strength. An activation replaces the current
 * values with a stir option. Every frame, those values ease back toward the base frequency and
 * strength at the restore rates. OnActivate does not call Complete.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_Juicy : Activator {

		protected Transform spriteTransform;
		
		protected float juicyProgressX;
		protected float juicyProgressY;
		public float frequency;
		protected float currentFrequencyX;
		protected float currentFrequencyY;
		public float frequencyRestore;
		public float strength;
		protected float currentStrengthX;
		protected float currentStrengthY;
		public float strengthRestore;
		
		public List<JuicyStir> stirOptions;
		
		/// <summary>
		/// One preset of per-axis frequency and strength, applied all at once by an activation
		/// index.
		/// </summary>
		[System.Serializable]
		public class JuicyStir {
			
			public float stirFrequencyX;
			public float stirFrequencyY;
			public float stirStrengthX;
			public float stirStrengthY;
			
		}

		void Awake(){

			spriteTransform = gameObject.GetComponentInChildren<SpriteRenderer> ().transform;
			ResetJuicy ();
		}

		public void ResetJuicy(){
			
			// Random starting phases keep separate objects from pulsing in step.
			juicyProgressX = Random.Range (0f,2f * Mathf.PI);
			juicyProgressY = Random.Range (0f,2f * Mathf.PI);
			currentFrequencyX = frequency;
			currentFrequencyY = frequency;
			currentStrengthX = strength;
			currentStrengthY = strength;
			
		}

		protected override void OnActivate(int activationIndex){
			
			// Out-of-range indices leave the wobble as it is.
			if(activationIndex >= 0 && activationIndex < stirOptions.Count){
				
				currentFrequencyX = stirOptions[activationIndex].stirFrequencyX;
				currentFrequencyY = stirOptions[activationIndex].stirFrequencyY;
				currentStrengthX = stirOptions[activationIndex].stirStrengthX;
				currentStrengthY = stirOptions[activationIndex].stirStrengthY;
				
			}
			
		}
		
		protected override void OnComplete(){
			
		}
		
		protected override void OnCancel(){
			
		}

		void Update(){
			
			JuicyUpdate ();
			
		}
		
		protected void JuicyUpdate(){
			
			Vector3 scale = Vector3.one;
			
			// An axis with zero frequency or strength keeps scale 1 on that axis; with strength
			// 0.1 the x scale swings between 0.9 and 1.1.
			if(currentFrequencyX > 0f && currentStrengthX > 0f){
				juicyProgressX += Time.deltaTime * currentFrequencyX;
				scale.x += Mathf.Sin (juicyProgressX) * currentStrengthX;
			}
			
			if(currentFrequencyY > 0f && currentStrengthY > 0f){
				juicyProgressY += Time.deltaTime * currentFrequencyY;
				scale.y += Mathf.Sin (juicyProgressY) * currentStrengthY;
			}
			
			// Scale is only written when it differs from one, so once both axes go idle the
			// transform keeps the last scale it was given.
			if(scale != Vector3.one){
				spriteTransform.localScale = scale;
			}
			
			// Example: stir frequency 10, base 2, frequencyRestore 4; after one second the current
			// value is 6, and after two it is back at 2, where it stays.
			if(currentFrequencyX < frequency){
				currentFrequencyX = Mathf.Min (currentFrequencyX + (frequencyRestore * Time.deltaTime), frequency);
			}else if(currentFrequencyX > frequency){
				currentFrequencyX = Mathf.Max (currentFrequencyX - (frequencyRestore * Time.deltaTime), frequency);
			}
			
			if(currentFrequencyY < frequency){
				currentFrequencyY = Mathf.Min (currentFrequencyY + (frequencyRestore * Time.deltaTime), frequency);
			}else if(currentFrequencyY > frequency){
				currentFrequencyY = Mathf.Max (currentFrequencyY - (frequencyRestore * Time.deltaTime), frequency);
			}
			
			if(currentStrengthX < strength){
				currentStrengthX = Mathf.Min (currentStrengthX + (strengthRestore * Time.deltaTime), strength);
			}else if(currentStrengthX > strength){
				currentStrengthX = Mathf.Max (currentStrengthX - (strengthRestore * Time.deltaTime), strength);
			}
			
			if(currentStrengthY < strength){
				currentStrengthY = Mathf.Min (currentStrengthY + (strengthRestore * Time.deltaTime), strength);
			}else if(currentStrengthY > strength){
				currentStrengthY = Mathf.Max (currentStrengthY - (strengthRestore * Time.deltaTime), strength);
			}
			
		}

	}
}
