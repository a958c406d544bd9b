// Stand-in for the Unity engine's audio: sources keep time as the engine's mixer would, and Play
// stands in for the sound device by printing the name of the clip it starts.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public int samples;
	}
	
	public class AudioSource : Behaviour {
		private const int frequency = 44100;
		
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool playOnAwake = true;
		public bool bypassEffects;
		public bool loop;
		
		private bool playing;
		private double position;
		private double delay;
		
		public int timeSamples{
			get{
				return (int)position;
			}
			set{
				position = value;
			}
		}
		
		public float time{
			get{
				return (float)(position / frequency);
			}
			set{
				position = value * frequency;
			}
		}
		
		private void Awake(){
			if(playOnAwake && clip != null)
				Play();
		}
		
		public void Play(){
			Play(0);
		}
		
		// The delay is counted in output samples; the clip is heard once it has passed.
		public void Play(ulong delay){
			playing = true;
			this.delay = delay;
			if(delay == 0)
				Console.WriteLine(clip.name);
		}
		
		public void Stop(){
			playing = false;
			position = 0;
		}
		
		internal void Advance(float deltaTime){
			if(!playing)
				return;
			
			if(delay > 0){
				delay -= deltaTime * frequency;
				if(delay <= 0){
					delay = 0;
					Console.WriteLine(clip.name);
				}
				return;
			}
			
			position += deltaTime * pitch * frequency;
			if(position >= clip.samples){
				if(loop && clip.samples > 0)
					position %= clip.samples;
				else
					Stop();
			}
		}
	}
	
	public class AudioEchoFilter : Behaviour {
		public float delay;
		public float decayRatio;
		public float wetMix;
		public float dryMix;
	}
	
	public class AudioReverbFilter : Behaviour {
		public float dryLevel;
		public float room;
		public float roomHF;
		public float roomLF;
		public float decayTime;
		public float decayHFRatio;
		public float reflectionsLevel;
		public float reflectionsDelay;
		public float reverbLevel;
		public float reverbDelay;
		public float hfReference;
		public float lfReference;
		public float diffusion;
		public float density;
	}
	
	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
	
	public static class Resources {
		// Finds Resources/<path>.* beside the program; null when there is none.
		public static Object Load(string path, Type type){
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if(!Directory.Exists(folder) || !Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Any())
				return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
