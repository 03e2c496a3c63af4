/*
 * Steps a UIProgressBar toward amount by 0.005 per frame, upward or downward depending on
 * increase. Instant jumps straight to a value, and BarAnimating reports whether the bar is still
 * short of the target in that direction.
 */
using UnityEngine;

[AddComponentMenu("UI/BarValueInterpolator")]
public class BarValueInterpolator : MonoBehaviour {
		
	public UIProgressBar bar;
	public float amount;
	public bool increase;
	
	void Awake() {
		// The bar starts at amount, so nothing animates until amount or the bar value changes.
		bar.Value = amount;
	}
	
	void Update() {
		if(increase) {
			if(bar.Value >= amount) {
				return;
			} else {
				if(bar.Value == amount) { return; }
				// The step is fixed per frame: going from 0.2 to 0.5 takes 60 frames.
				bar.Value += 0.005f;
			}
		} else {
			if(bar.Value <= amount) {
				return;
			} else {
				if(bar.Value == amount) { return; }
				bar.Value -= 0.005f;
			}
		}
	}

	public void Instant(float progress) {
		bar.Value = progress;
		amount = progress;
	}
		
	public bool BarAnimating() {
		bool animating = false;
		if(increase) {
			if(bar.Value < amount) {
				animating = true;
			} else {
				animating = false;   
			}
		} else {
			if(bar.Value > amount) {
				animating = true;
			} else {
				animating = false;
			}
		}
		return animating;
	}
}
