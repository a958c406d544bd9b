/*
 * Runs the scene as on Android and feeds it single touches. It checks that touches paint note
 * cells, that blocked input or a desktop platform ignores them, and that effects sit on the
 * listener.
 */
using UnityEngine;
using Xunit;

public class TouchTests : SceneTest {
	
	public TouchTests() : base(RuntimePlatform.Android){
	}
	
	private static void TouchAt(TouchPhase phase, int step, int row){
		// Replaces all touches with one, at x = 1.2 × step (4.8 for step 4), then runs a 0.01 s
		// frame to handle it.
		Input.touches = new[]{new Touch{phase = phase, position = new Vector2(1.2f * step, Scene.RowY(row))}};
		Engine.Frame(0.01f);
	}
	
	[Fact]
	public void TouchesClickAndPaintCellsOnPhones(){
		// Began, Moved and Stationary each paint a cell, so a drag fills steps 4 to 6.
		TouchAt(TouchPhase.Began, 4, 1);
		TouchAt(TouchPhase.Moved, 5, 1);
		TouchAt(TouchPhase.Stationary, 6, 1);
		Assert.True(playback.Ins1NoteList[4,1] && playback.Ins1NoteList[5,1] && playback.Ins1NoteList[6,1]);
		
		InputManager.Instance.allowed = false;
		TouchAt(TouchPhase.Began, 7, 1);
		InputManager.Instance.allowed = true;
		Application.platform = RuntimePlatform.LinuxPlayer;
		TouchAt(TouchPhase.Began, 8, 1);
		Assert.False(playback.Ins1NoteList[7,1] || playback.Ins1NoteList[8,1]);
		
		// One echo and one reverb, on the listener.
		Assert.Null(Sources("Instrument 1 Channels")[0].GetComponent<AudioEchoFilter>());
		EffectsController.Instance.SetDelayLevel(0.2f);
		Assert.Equal(0.2f, Find("Main Camera").GetComponent<AudioEchoFilter>().wetMix);
		Assert.Single(Object.FindObjectsOfType(typeof(AudioReverbFilter)));
	}
}
