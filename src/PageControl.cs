/*
 * Keeps its page buttons showing one selection: a press moves playback to that button's page and
 * lights only it, and Start lights page 1.
 */
using UnityEngine;
using System;

public class PageControl : MonoBehaviour {
	
	public const int pageCount = 8;
	
	// One button a page.
	public ToggleButton[] buttons;
	
	public void Start(){
		ChangeSelection(0);
	}
	
	public void ButtonPressed(ToggleButton button){
		// Array.IndexOf maps the button "Page 3" to page index 2.
		AudioPlayback.Instance.ChangePage(Array.IndexOf(buttons, button));
		SilentButtonChange(button);
	}
	
	// Selects a button without touching playback.
	public void SilentButtonChange(ToggleButton button){
		foreach(ToggleButton pageButton in buttons)
			pageButton.SetState(pageButton == button);
	}
	
	public void ChangeSelection(int index){
		SilentButtonChange(buttons[index]);
	}
}
