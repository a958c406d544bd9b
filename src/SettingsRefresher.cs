using UnityEngine;

/// <summary>
/// Made by a load: on its first frame puts the controls in step with the loaded song, then goes.
/// </summary>
public class SettingsRefresher : MonoBehaviour {
	
	public void Start(){
		AudioPlayback.Instance.SetTempoByBPM(AudioPlayback.Instance.bpm / 2);
		Destroy(gameObject);
	}
}
