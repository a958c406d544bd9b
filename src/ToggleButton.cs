using UnityEngine;

/// <summary>
/// A button that shows an on or off state; a press is handed to its controller's ButtonPressed.
/// </summary>
public class ToggleButton : MonoBehaviour {
	
	public GameObject controller;
	public Material onMaterial;
	public Material offMaterial;
	
	public bool State { get; private set; }
	
	public void SetState(bool state){
		State = state;
		GetComponent<Renderer>().material = state ? onMaterial : offMaterial;
	}
	
	public void OnMouseDown(){
		controller.SendMessage("ButtonPressed", this);
	}
}
