/*
 * Checks which clips SoundLoader puts on each channel's sources, read through the clip names on
 * the children of each channel holder, and how GetCurrentSoundIndexes lays rows out from key and
 * scale.
 */
using UnityEngine;
using System.Linq;
using Xunit;

public class SoundTests : SceneTest {
	
	private static string[] Clips(string holder){
		return Sources(holder).Select(source => source.clip == null ? null : source.clip.name).ToArray();
	}
	
	[Fact]
	public void ChannelsLoadTheirTonesAndKitForTheKeyAndScale(){
		string[] fMajor = {"Tone1(01)", "Tone1(03)", "Tone1(05)", "Tone1(06)"};
		Assert.Equal(fMajor, Clips("Instrument 1 Channels").Take(4));
		Assert.Equal(fMajor, Clips("Instrument 2 Channels").Take(4));
		// Percussion has ten sources, Kit1(01) to Kit1(10) in order.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => "Kit1("+i.ToString("00")+")"), Clips("Percussion Channels"));
		
		SoundLoader.Instance.NewSounds(AudioPlayback.Channel.Ins2, 1);
		Assert.Equal(1, SoundLoader.Instance.ins2Tone);
		Assert.Equal("Tone2(01)", Clips("Instrument 2 Channels")[0]);
		Assert.Equal("Tone1(01)", Clips("Instrument 1 Channels")[0]);
		
		SoundLoader.Instance.ChangeKey((int)SoundLoader.Key.G);
		SoundLoader.Instance.ChangeScale((int)SoundLoader.Scale.Minor);
		Assert.Equal("Tone1(03)", Clips("Instrument 1 Channels")[0]);
		// Row 2 of G minor is sound index 5, clip (06).
		Assert.Equal("Tone2(06)", Clips("Instrument 2 Channels")[2]);
		Assert.Equal("A#", MarkersManager.Instance.markers[2].text);
		
		playback.SetChannel(AudioPlayback.Channel.Perc);
		SoundLoader.Instance.ChangeKey((int)SoundLoader.Key.A);
		// With Perc shown, a key change leaves the drum names on the markers.
		Assert.Equal("SNARE 1", MarkersManager.Instance.markers[2].text);
		
		SoundLoader.Instance.ChangeKey((int)SoundLoader.Key.E);
		// E is the highest key, so rows reach sound index 11 + 26 = 37 in either scale; every
		// source must still get a clip.
		Assert.DoesNotContain(null, Clips("Instrument 1 Channels").Concat(Clips("Instrument 2 Channels")));
		SoundLoader.Instance.ChangeScale((int)SoundLoader.Scale.Major);
		Assert.DoesNotContain(null, Clips("Instrument 1 Channels").Concat(Clips("Instrument 2 Channels")));
	}
	
	[Fact]
	public void RowsRiseByTheScalesStepsAcrossOctaves(){
		// F major: steps 2, 2, 1, 2, 2, 2, 1 repeat, so row 7 is 12, one octave up.
		Assert.Equal(new[]{0, 2, 4, 5, 7, 9, 11, 12, 14, 16, 17, 19, 21, 23, 24, 26}, SoundLoader.Instance.GetCurrentSoundIndexes());
		SoundLoader.Instance.ChangeKey((int)SoundLoader.Key.G);
		SoundLoader.Instance.ChangeScale((int)SoundLoader.Scale.Minor);
		Assert.Equal(new[]{2, 4, 5, 7, 9, 10, 12, 14, 16, 17, 19, 21, 22, 24, 26, 28}, SoundLoader.Instance.GetCurrentSoundIndexes());
	}
}
