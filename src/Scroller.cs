using UnityEngine;

/// <summary>
/// A slider knob between left and left + width; its position p (0..1) is handed to its
/// controller's ValueChanged.
/// </summary>
public class Scroller : MonoBehaviour {
	
	public GameObject controller;
	public float left;
	public float width;
	
	public void SetValue(float value){
		transform.position = new Vector3(left + width * value, transform.position.y, transform.position.z);
		controller.SendMessage("ValueChanged", value);
	}
}
