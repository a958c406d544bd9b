/*
 * Builds the sequencer's world from empty: a camera, the playback object with its looping beat,
 * effects and input objects, row markers, the sound loader, page and auto-play buttons, a tempo
 * scroller and a 16 by 16 grid of note cells. Engine.Frame sends Awake in the order objects enter
 * Engine.objects, so fields set here after construction are in place before any script runs.
 */
using UnityEngine;
using System;

/// <summary>
/// The host's part: builds the objects that the sequencer's Unity scene holds, with the values its
/// inspector holds.
/// </summary>
public static class Scene {
	
	public static void Load(){
		// Clearing first lets Load run again, as the save-load test does, without the last scene's
		// objects staying active and being found by FindObjectOfType.
		Engine.objects.Clear();
		
		new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		
		// First, so that its Awake runs before the Notes'.
		GameObject playbackObject = new GameObject("AudioPlayback", typeof(AudioSource), typeof(AudioPlayback));
		AudioSource beat = playbackObject.GetComponent<AudioSource>();
		// Four beats at 266 bpm.
		beat.clip = new AudioClip{name = "Beat", samples = 39790};
		beat.loop = true;
		
		AudioPlayback playback = playbackObject.GetComponent<AudioPlayback>();
		playback.viewColors = new Color[]{new Color(0.2f, 0.6f, 1, 1), new Color(1, 0.5f, 0.2f, 1), new Color(0.4f, 1, 0.4f, 1)};
		playback.opacityOff = 0.15f;
		playback.opacityOn = 0.8f;
		playback.noteOnMaterials = new Material[]{new Material()};
		playback.noteOffMaterials = new Material[]{new Material()};
		playback.sampleBuffer = 2048;
		playback.bpm = 266;
		playback.seekBar = new GameObject("Seek Bar").transform;
		playback.seekBar.position = new Vector3(0, 9, 0);
		
		new GameObject("EffectsController", typeof(EffectsController));
		new GameObject("InputManager", typeof(InputManager));
		
		MarkersManager markers = Make<MarkersManager>("MarkersManager", 0, 0);
		markers.markers = new TextMesh[16];
		for(int row = 0; row < 16; row++)
			markers.markers[row] = Make<TextMesh>("Marker "+row, -1.5f, RowY(row), typeof(Renderer));
		
		Make<SoundLoader>("SoundLoader", 0, 0);
		
		Material buttonOn = new Material();
		Material buttonOff = new Material();
		
		playback.pageController = Make<PageControl>("PageControl", 0, 0);
		playback.pageController.buttons = new ToggleButton[PageControl.pageCount];
		for(int i = 0; i < PageControl.pageCount; i++)
			playback.pageController.buttons[i] = MakeButton("Page "+(i+1), 1.2f * i, playback.pageController.gameObject, buttonOn, buttonOff);
		
		playback.optionsController = Make<OptionsControl>("OptionsControl", 0, 0);
		playback.optionsController.autoPlayButton = MakeButton("AutoPlay", 12, playback.optionsController.gameObject, buttonOn, buttonOff);
		
		playback.playerController = Make<PlayerController>("PlayerController", 0, 0);
		// Starts at x = 5, which is left + width × 0.5, the knob's middle; PlayerController turns
		// 0.5 into tempo 1.
		Scroller scroller = Make<Scroller>("Tempo Scroller", 5, -12);
		scroller.controller = playback.playerController.gameObject;
		scroller.left = 0;
		scroller.width = 10;
		playback.playerController.tempoScroller = scroller;
		
		for(int step = 0; step < 16; step++){
			for(int row = 0; row < 16; row++){
				// Spacings of 1.2 across and 1.1 down both exceed the one-unit square that
				// Physics.Raycast checks around a point, so no point reaches two cells; step and
				// row are set before the first frame, when Note.Awake reads them.
				Note note = Make<Note>("Note "+step+" "+row, 1.2f * step, RowY(row), typeof(Renderer), typeof(Collider), typeof(Animation));
				note.step = step;
				note.row = row;
				// SceneTest.Shown compares array references, so each cell holds playback's very
				// array.
				note.GetComponent<Renderer>().sharedMaterials = playback.noteOffMaterials;
			}
		}
	}
	
	public static float RowY(int row){
		// Centers the rows on y = 0: row 0 at -8.25, row 15 at 8.25.
		return 1.1f * (row - 7.5f);
	}
	
	private static T Make<T>(string name, float x, float y, params Type[] more) where T : Component {
		GameObject obj = new GameObject(name, more);
		obj.transform.position = new Vector3(x, y, 0);
		return obj.AddComponent<T>();
	}
	
	private static ToggleButton MakeButton(string name, float x, GameObject controller, Material on, Material off){
		ToggleButton button = Make<ToggleButton>(name, x, -10, typeof(Renderer), typeof(Collider));
		button.controller = controller;
		button.onMaterial = on;
		button.offMaterial = off;
		button.GetComponent<Renderer>().material = off;
		return button;
	}
}
