/*
 * Holds the echo and reverb settings and pushes each change to every filter through
 * AudioPlayback's setters. Echo times are note fractions at half of AudioPlayback.bpm and are
 * recomputed when the tempo changes.
 */
using UnityEngine;

public class EffectsController : MonoBehaviour {
	
	private static EffectsController instance;
	
	public enum DelayTime{
		HalfDot, Half, HalfTuplet,
		QuarterDot, Quarter, QuarterTuplet,
		EigthDot, Eigth, EigthTuplet,
		SixteenthDot, Sixteenth, SixteenthTuplet,
		ThirtySecond
	}
	public DelayTime currentDelay;
	/// <summary>
	/// Indexed by DelayTime ordinal: each dotted value is 1.5 times the plain one and each tuplet
	/// two thirds of it.
	/// </summary>
	public float[] fractions = new float[13]{	0.75f, 0.5f, 1/3.0f,
												0.375f, 0.25f, 1/6.0f,
												0.1875f, 0.125f, 1/12.0f,
												0.09375f, 0.0625f, 1/24.0f,
												0.03125f
												};
	
	public float[] delayTimes;
	
	public bool delayOn;
	public bool reverbOn;
	
	public float delayLevel = 0.5f;
	public float delayDecay = 0.5f;
	
	public float reverbLevel = 287.15f;
	public float reverbDecay = 4.75f;
				
	public static EffectsController Instance{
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
	
	// Use this for initialization
	private void Start () {
		// Runs in Start so AudioPlayback.Instance, set in that component's Awake, already exists.
		CalculateDelayTimes();
		ChangeDelayTime(DelayTime.Eigth);
	}
	
	private void CalculateDelayTimes(){
		delayTimes = new float[fractions.Length];		
		for(int i = 0; i < fractions.Length; i++){
			// 240000/(bpm/2) is a whole note in milliseconds at half the bpm; at bpm 266 that is
			// about 1804.5 ms, so Eigth gives about 225.6 ms.
			delayTimes[i] = (240000f/(AudioPlayback.Instance.bpm/2.0f))*fractions[i];
		}	
	}
	
	public void SetReverbLevel(float value){
		reverbLevel = value;
		AudioPlayback.Instance.SetReverbLevel(value);
	}
	
	public void SetReverbDecay(float decayValue){
		reverbDecay = decayValue;
		AudioPlayback.Instance.SetReverbDecay(decayValue);
	}
	
	public void ChangeDelayTime(DelayTime newTime){
		currentDelay = newTime;
		AudioPlayback.Instance.SetDelayTime(delayTimes[(int)newTime]);
	}
	
	public void SetDelayLevel(float value){
		delayLevel = value;
		AudioPlayback.Instance.SetDelayLevel(value);
	}
	
	public void SetDelayDecay(float decayValue){
		delayDecay = decayValue;
		AudioPlayback.Instance.SetDelayDecay(decayValue);
	}
	
	public void RecalculateDelayTimes(){
		CalculateDelayTimes();
		ChangeDelayTime(currentDelay);
	}
}
