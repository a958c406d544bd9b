using UnityEngine;

/// <summary>
/// One cell of the grid; it shows its state and writes it into the shown channel.
/// </summary>
public class Note : MonoBehaviour {
	
	public int step;
	public int row;
	
	private bool state;
	
	public void Awake(){
		AudioPlayback.Instance.Notes[step, row] = this;
	}
	
	public void SetState(bool state, bool userInput){
		this.state = state;
		GetComponent<Renderer>().sharedMaterials = state ? AudioPlayback.Instance.noteOnMaterials : AudioPlayback.Instance.noteOffMaterials;
		AudioPlayback.Instance.SetNote(step, row, state, userInput);
	}
	
	public void OnMouseDown(){
		InputManager.Instance.CurrentStatus = !state;
		SetState(!state, true);
	}
	
	// Dragging over cells paints the state that the first click gave.
	public void OnMouseEnter(){
		if(Input.GetMouseButton(0) || Input.touches.Length > 0)
			SetState(InputManager.Instance.CurrentStatus, true);
	}
	
	public void Hit(){
		GetComponent<Animation>().Play();
	}
}
