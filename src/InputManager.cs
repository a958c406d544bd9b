/*
 * Turns touches on iPhone and Android into mouse messages on the collider under each touch, so
 * OnMouse handlers also work on touch screens. On other platforms, or while allowed is false,
 * Update does nothing.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	
	private static InputManager instance;
	
	public static InputManager Instance{
		get{
			return instance;
		}
	}
	
	public bool allowed = true;
	
	public void Awake(){
		instance = this;
	}
	
	public bool CurrentStatus{ get; set; }
	
	// Update is called once per frame
	void Update () {
		
		if(!allowed) return;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			
			foreach(var touch in Input.touches){
			   // A touch that begins sends OnMouseDown; any other phase sends OnMouseEnter, so
			   // dragging reaches each cell passed over.
			   if(touch.phase == TouchPhase.Began){
			   
			   		Ray ray = Camera.main.ScreenPointToRay(touch.position);
			   		
				   	RaycastHit hit;
				   	if(Physics.Raycast(ray, out hit))
				   		hit.collider.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); 
				}else{
					
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
			   		
				   	RaycastHit hit;
				   	if(Physics.Raycast(ray, out hit))
				   		hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver); 
					
				}
			}
		}
	

	}
}
