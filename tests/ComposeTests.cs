/*
 * Checks editing the grid through clicks on cells: each page and each channel keeps its own notes,
 * cells show the shown channel's state, a paused click that turns a note on sounds its row, and a
 * held drag paints the first click's new state.
 */
using UnityEngine;
using Xunit;

public class ComposeTests : SceneTest {
	
	[Fact]
	public void ClickTogglesNotesAndEachChannelShowsItsOwn(){
		Click("Note 3 2");
		Assert.True(playback.Ins1NoteList[3,2]);
		Assert.True(Shown("Note 3 2"));
		// Page index 1 is the second page, whose grid is empty.
		playback.ChangePage(1);
		Assert.False(playback.Ins1NoteList[3,2]);
		playback.ChangePage(0);
		Assert.True(playback.Ins1NoteList[3,2]);
		
		Click("Note 3 2");
		Assert.False(playback.Ins1NoteList[3,2]);
		Assert.False(Shown("Note 3 2"));
		Assert.Empty(Played());
		
		// Paused, only a click that turns a note on sounds its row.
		playback.Pause();
		Click("Note 3 2");
		// Row 2 is sound index 4 in F major (0, 2, 4), and clips are named with index + 1.
		Assert.Equal(new[]{"Tone1(05)"}, Played());
		Click("Note 3 2");
		Assert.Empty(Played());
		Click("Note 3 2");
		// Drains the line printed by the third click, which turned the note on again.
		Played();
		
		playback.SetChannel(AudioPlayback.Channel.Perc);
		Assert.False(Shown("Note 3 2"));
		Assert.False(Find("Note 0 10").active);
		Assert.False(Find("Note 15 15").active);
		// Percussion shows only rows 0 to 9; rows 10 to 15 are set inactive.
		Assert.True(Find("Note 15 9").active);
		TextMesh[] markers = MarkersManager.Instance.markers;
		Assert.Equal("KICK 1", markers[0].text);
		Assert.Equal("PERC 4", markers[9].text);
		Assert.Equal("", markers[10].text);
		Color perc = playback.viewColors[2];
		Assert.Equal(new Color(perc.r, perc.g, perc.b, 0.2f), markers[0].GetComponent<Renderer>().material.color);
		Click("Note 4 2");
		// Percussion rows take their kit clip straight from the row: row 2 is Kit1(03).
		Assert.Equal(new[]{"Kit1(03)"}, Played());
		Assert.True(playback.PercNoteList[4,2]);
		Assert.False(playback.Ins1NoteList[4,2]);
		
		playback.SetChannel(AudioPlayback.Channel.Ins1);
		Assert.True(Find("Note 0 10").active);
		Assert.True(Shown("Note 3 2"));
		Assert.False(Shown("Note 4 2"));
		Assert.Equal(new[]{"F", "G", "A"}, new[]{markers[0].text, markers[1].text, markers[2].text});
		
		playback.SetChannel(AudioPlayback.Channel.Ins2);
		Assert.False(Shown("Note 3 2"));
		Assert.False(Shown("Note 4 2"));
		Assert.True(playback.Ins1NoteList[3,2]);
	}
	
	[Fact]
	public void DraggingPaintsTheFirstCellsNewStateOnlyWhileHeld(){
		Input.mouseButtons[0] = true;
		Click("Note 0 1");
		// Only the held button makes OnMouseEnter paint; after release "Note 3 1" stays off.
		Find("Note 1 1").SendMessage("OnMouseEnter", null);
		Find("Note 2 1").SendMessage("OnMouseEnter", null);
		Input.mouseButtons[0] = false;
		Find("Note 3 1").SendMessage("OnMouseEnter", null);
		Assert.Equal(new[]{true, true, true, false}, new[]{playback.Ins1NoteList[0,1], playback.Ins1NoteList[1,1], playback.Ins1NoteList[2,1], playback.Ins1NoteList[3,1]});
		
		// Pressing on a cell that is on paints off.
		Input.mouseButtons[0] = true;
		Click("Note 1 1");
		Find("Note 0 1").SendMessage("OnMouseEnter", null);
		Assert.False(playback.Ins1NoteList[0,1]);
		Assert.False(playback.Ins1NoteList[1,1]);
		Assert.True(playback.Ins1NoteList[2,1]);
	}
}
