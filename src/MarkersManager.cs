/*
 * Sets the text and colour of the row labels beside the grid. The text is either note names from
 * SoundLoader's sound indexes or a given array whose length must match the label count.
 */
using UnityEngine;

public class MarkersManager : MonoBehaviour {
	private static MarkersManager instance;
	public TextMesh[] markers;
	
	public static MarkersManager Instance{
		get{
			return instance;
		}
	}
	
	public void Awake(){
		instance = this;
	}
	
	public void OnApplicationQuit(){
		instance = null;
	}
	
	public void SetMarkerColors(Color color){
		
		foreach(TextMesh textMesh in markers){
			//Set marker color
			textMesh.GetComponent<Renderer>().material.color = color;
		}
		
	}
	
	public void SetMarkers(){
		
		string[] noteTable = new string[]{"F", "F#", "G", "G#", "A", "A#", "B", "C", "C#", "D", "D#", "E"};
		int[] indexes = SoundLoader.Instance.GetCurrentSoundIndexes();
		
		for(int i = 0; i < markers.Length; i++){
			// The table starts at F, so index 0 is F and index 14 gives 14 % 12 = 2, G.
			markers[i].text = noteTable[indexes[i]%12];
		}
	}
	
	public void SetMarkers(string[] markerTexts){
		
		if(markerTexts.Length != markers.Length){
			
			Debug.LogWarning("Can't set marker texts, wrong number of strings");
			
		}else{
		
			for(int i = 0; i < markers.Length; i++){
				markers[i].text = markerTexts[i];
			}
			
		}
		
		
	}
	
}
