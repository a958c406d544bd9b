/*
 * Checks playback against time: SetNoteOnEachChannel puts one note on each channel, then frames of
 * Run or Engine.Frame move the beat while Played reads which clips sounded. The timings take step
 * n at about n × 0.226 s, one beat at 266 bpm, and a page of 16 steps at about 3.61 s.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class PlaybackTests : SceneTest {
	
	private static bool Selected(string button){
		return Find(button).GetComponent<ToggleButton>().State;
	}
	
	// Ins1 step 1 row 0, Ins2 step 2 row 1, Perc step 3 row 2; Ins1 shown.
	private void SetNoteOnEachChannel(){
		Click("Note 1 0");
		playback.SetChannel(AudioPlayback.Channel.Ins2);
		Click("Note 2 1");
		playback.SetChannel(AudioPlayback.Channel.Perc);
		Click("Note 3 2");
		playback.SetChannel(AudioPlayback.Channel.Ins1);
	}
	
	[Fact]
	public void StepsSoundTheirNotesAndPagesPlayTheirOwn(){
		SetNoteOnEachChannel();
		
		// 0.3 s passes step 1 (0.226 s) but not step 2 (0.451 s); the seek bar sits at step 1's x,
		// 1 × 1.2.
		Run(0.3f);
		Assert.Equal(new[]{"Tone1(01)"}, Played());
		Assert.Equal(1.2f, playback.seekBar.position.x, 3);
		Assert.True(Find("Note 1 0").GetComponent<Animation>().isPlaying);
		Run(0.225f);
		Assert.Equal(new[]{"Tone1(03)"}, Played());
		// Step 2's note is on Ins2, so the shown Ins1 cell is not expected to animate.
		Assert.False(Find("Note 2 1").GetComponent<Animation>().isPlaying);
		Run(0.225f);
		Assert.Equal(new[]{"Kit1(03)"}, Played());
		Assert.Equal(3.6f, playback.seekBar.position.x, 3);
		
		playback.Pause();
		int held = playback.bpmControl.timeSamples;
		Run(0.5f);
		Assert.Equal(held, playback.bpmControl.timeSamples);
		playback.Play();
		Assert.Equal(1f, playback.bpmControl.pitch);
		
		// Page 3 shows and plays its own notes; page 1 keeps its.
		Click("Page 3");
		Assert.Equal(new[]{false, false, true}, new[]{"Page 1", "Page 2", "Page 3"}.Select(Selected));
		Assert.False(Shown("Note 1 0"));
		Click("Note 1 5");
		// Resuming at about 0.75 s, 3.6 s more reaches step 1 of the next pass, whose row 5 is F
		// major index 9, clip (10).
		Run(3.6f);
		Assert.Equal(new[]{"Tone1(10)"}, Played());
		Click("Page 1");
		Assert.True(Shown("Note 1 0"));
		Assert.False(Shown("Note 1 5"));
	}
	
	[Fact]
	public void AutoPlayTurnsToTheNextPageAfterStep15(){
		Click("Note 0 0");
		Click("Page 8");
		Click("AutoPlay");
		Assert.True(playback.autoPlay);
		// 3.7 s exceeds page 8's 3.61 s, so step 0 of page 1 sounds.
		Run(3.7f);
		Assert.Equal(new[]{"Tone1(01)"}, Played());
		Assert.True(Selected("Page 1"));
		Assert.False(Selected("Page 8"));
		
		playback.CancelAutoPlay();
		Assert.False(Selected("AutoPlay"));
		// With auto-play off, the next pass repeats page 1.
		Run(3.6f);
		Assert.Equal(new[]{"Tone1(01)"}, Played());
		Assert.True(Selected("Page 1"));
	}
	
	[Fact]
	public void CopyPasteAndClearSong(){
		SetNoteOnEachChannel();
		
		Click("Page 2");
		// Pasting before any copy leaves the page empty.
		playback.PastePage();
		Assert.False(playback.Ins1NoteList[1,0]);
		Click("Page 1");
		playback.CopyPage();
		Click("Page 2");
		playback.PastePage();
		Assert.True(Shown("Note 1 0"));
		Assert.True(playback.Ins1NoteList[1,0] && playback.Ins2NoteList[2,1] && playback.PercNoteList[3,2]);
		
		Click("AutoPlay");
		playback.ClearSong();
		Assert.True(Selected("Page 1"));
		Assert.False(Selected("Page 2"));
		Assert.False(playback.autoPlay || Selected("AutoPlay"));
		Assert.False(Shown("Note 1 0"));
		Click("Page 2");
		Assert.False(playback.Ins1NoteList[1,0] || playback.Ins2NoteList[2,1] || playback.PercNoteList[3,2]);
	}
	
	[Fact]
	public void ALateFramePlaysTheBeatAtOnce(){
		Click("Note 1 0");
		Click("Note 4 0");
		Engine.Frame(0.3f);
		Assert.Equal(new[]{"Tone1(01)"}, Played());
		
		// Past the end of the clip, beat 3's frame comes after the wrap.
		Run(0.5f);
		// Run leaves time at 0.8 s and this frame takes it to 0.95 s, past the clip's end at 39790
		// / 44100 ≈ 0.902 s.
		Engine.Frame(0.15f);
		Assert.Equal(new[]{"Tone1(01)"}, Played());
	}
}
