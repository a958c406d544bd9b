using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	public Scroller tempoScroller;
	
	// The scroller's 0..1 gives tempo 0.5 to 1.5.
	public void ValueChanged(float value){
		AudioPlayback.Instance.SetTempo(value + 0.5f);
	}
}
