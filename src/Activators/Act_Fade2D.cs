/*
 * Fades the alpha of the first child SpriteRenderer toward opacityOptions[index], moving fadeSpeed
 * per second in Update, and completes when it gets there. Indices offset by the option count jump
 * there instantly. A fadeSpeed of 0 also jumps instantly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Activators {
	public class Act_Fade2D : Activator {

		public List<float> opacityOptions;
		public float fadeSpeed;
		
		protected int lastOpacity;
		protected int targetOpacity;
		protected SpriteRenderer sprtRenderer;
		
		void Awake(){
			sprtRenderer = gameObject.GetComponentInChildren<SpriteRenderer> ();
			InstantFade (0);
			sprtRenderer.enabled = true;
		}
		
		protected override void OnActivate(int activationIndex){
			
			bool instantFade = false;
			// Shifted indices mean an instant jump; with 3 options, index 4 sets option 1 at once.
			if(activationIndex >= opacityOptions.Count && activationIndex < opacityOptions.Count * 2){
				activationIndex -= opacityOptions.Count;
				instantFade = true;
			}
			
			lastOpacity = targetOpacity;
			targetOpacity = activationIndex;
			
			// After the shift, negative indices and those at or past twice the count complete
			// without touching the alpha.
			if(targetOpacity < 0 || targetOpacity >= opacityOptions.Count * 2){
				Complete ();
			}else if(fadeSpeed == 0f || instantFade){
				InstantFade (targetOpacity);
			}
			
		}

		protected void InstantFade(int fadeIndex){
			
			if(fadeIndex >= 0 && fadeIndex < opacityOptions.Count){
				Color c = sprtRenderer.color;
				c.a = opacityOptions[fadeIndex];
				sprtRenderer.color = c;
				// A renderer switched off by a fade to full transparency comes back on once visible.
				if(c.a > 0f)
					sprtRenderer.enabled = true;
			}
			
			Complete ();
			
		}
		
		protected override void OnComplete(){
			// -1 marks no fade pending; the next activation stores it as lastOpacity, so
			// cancelling that fade leaves the alpha where it stopped.
			targetOpacity = -1;
		}
		
		protected override void OnCancel(){
			
			// ActivationDone has already cleared activating, so turning it back on lets Update
			// keep fading toward the previous target, with no callback attached.
			if(targetOpacity != lastOpacity){
				targetOpacity = lastOpacity;
				
				if(targetOpacity >= 0 && targetOpacity < opacityOptions.Count){
					activating = true;
				}
			}
			
		}
		
		void Update(){
			FadeUpdate ();
		}
		
		protected void FadeUpdate(){
			
			if(activating){
				
				if(targetOpacity >= 0 && targetOpacity < opacityOptions.Count){
					
					float target = opacityOptions[targetOpacity];
					Color c = sprtRenderer.color;
					if(c.a < target){
						c.a = Mathf.Min (c.a + (fadeSpeed * Time.deltaTime),target);
					}else if(c.a > target){
						c.a = Mathf.Max (c.a - (fadeSpeed * Time.deltaTime),target);
					}
					
					sprtRenderer.color = c;
					
					// A fully transparent sprite has its renderer switched off.
					if(c.a == 0f && sprtRenderer.enabled){
						sprtRenderer.enabled = false;
					}else if(c.a > 0f && !sprtRenderer.enabled){
						sprtRenderer.enabled = true;
					}
					
					// Min and Max clamp to the target, so exact equality is reached.
					if(c.a == target){
						Complete ();
					}
					
				}else{
					activating = false;
				}
				
			}
			
		}
		
	}
}
