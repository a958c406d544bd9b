using UnityEngine;

/// <summary>
/// Picks the clips each channel plays: a tone for each instrument, a kit for the drums, and the
/// notes that the instrument rows stand for from the key and scale.
/// </summary>
public class SoundLoader : MonoBehaviour {
	
	private static SoundLoader instance;
	
	// Sound index 0 is F, as in the markers' note table.
	public enum Key {
		F, FSharp, G, GSharp, A, ASharp, B, C, CSharp, D, DSharp, E
	};
	
	public enum Scale {
		Major,
		Minor
	};
	
	// Semitones from one degree of the scale to the next.
	private int[][] scaleSteps = new int[][]{
		new int[]{2, 2, 1, 2, 2, 2, 1},
		new int[]{2, 1, 2, 2, 1, 2, 2}
	};
	
	public int ins1Tone;
	public int ins2Tone;
	public int percKit;
	
	public Key currentKey;
	public Scale currentScale;
	
	public static SoundLoader Instance{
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
	
	public void Start(){
		NewSounds(AudioPlayback.Channel.Ins1, ins1Tone);
		NewSounds(AudioPlayback.Channel.Ins2, ins2Tone);
		NewSounds(AudioPlayback.Channel.Perc, percKit);
	}
	
	/// <summary>
	/// One sound index a row, row 0 lowest: the key, then up by the scale's steps.
	/// </summary>
	public int[] GetCurrentSoundIndexes(){
		int[] steps = scaleSteps[(int)currentScale];
		int[] indexes = new int[16];
		
		indexes[0] = (int)currentKey;
		for(int i = 1; i < indexes.Length; i++)
			indexes[i] = indexes[i-1] + steps[(i-1)%steps.Length];
		
		return indexes;
	}
	
	public void NewSounds(AudioPlayback.Channel channel, int index){
		if(channel == AudioPlayback.Channel.Perc){
			percKit = index;
			AudioPlayback.Instance.LoadClips(channel, "Kits/Kit"+(index+1));
			return;
		}
		
		if(channel == AudioPlayback.Channel.Ins1)
			ins1Tone = index;
		else
			ins2Tone = index;
		
		AudioPlayback.Instance.LoadClips(channel, "Tones/Tone"+(index+1));
	}
	
	public void ChangeKey(int key){
		currentKey = (Key)key;
		ReloadInstruments();
	}
	
	public void ChangeScale(int scale){
		currentScale = (Scale)scale;
		ReloadInstruments();
	}
	
	private void ReloadInstruments(){
		NewSounds(AudioPlayback.Channel.Ins1, ins1Tone);
		NewSounds(AudioPlayback.Channel.Ins2, ins2Tone);
		
		if(AudioPlayback.Instance.currentChannel != AudioPlayback.Channel.Perc)
			MarkersManager.Instance.SetMarkers();
	}
}
