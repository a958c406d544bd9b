using UnityEngine;
using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine's world and the scripts' singletons are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example scene and runs its first frame, as the program does; what the sound device
/// would play is read from the printed clip names.
/// </summary>
public abstract class SceneTest {
	
	private StringWriter output = new StringWriter();
	protected AudioPlayback playback;
	
	protected SceneTest(RuntimePlatform platform = RuntimePlatform.LinuxPlayer){
		Application.platform = platform;
		Input.touches = new Touch[0];
		Input.mouseButtons[0] = false;
		Console.SetOut(output);
		Scene.Load();
		Engine.Frame(0.01f);
		playback = AudioPlayback.Instance;
		Played();
	}
	
	protected static GameObject Find(string name){
		return Engine.objects.First(o => o.name == name);
	}
	
	protected static void Click(string name){
		Find(name).SendMessage("OnMouseDown", null);
	}
	
	protected static void Run(float seconds){
		for(int frame = 0; frame < seconds * 100; frame++)
			Engine.Frame(0.01f);
	}
	
	protected static bool Shown(string note){
		return Find(note).GetComponent<Renderer>().sharedMaterials == AudioPlayback.Instance.noteOnMaterials;
	}
	
	protected static AudioSource[] Sources(string holder){
		return Engine.objects.Where(o => o.transform.parent != null && o.transform.parent.gameObject.name == holder).Select(o => o.GetComponent<AudioSource>()).ToArray();
	}
	
	// The clip names printed since the last call.
	protected string[] Played(){
		string[] clips = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		output.GetStringBuilder().Clear();
		return clips;
	}
}
