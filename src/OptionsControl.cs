/*
 * A press sets auto-play opposite to the button's shown state, then shows the result.
 */
using UnityEngine;

public class OptionsControl : MonoBehaviour {
	
	public ToggleButton autoPlayButton;
	
	public void ButtonPressed(ToggleButton button){
		AudioPlayback.Instance.autoPlay = !button.State;
		button.SetState(AudioPlayback.Instance.autoPlay);
	}
}
