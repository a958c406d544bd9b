/*
 * Sets every saved value away from its default, saves, rebuilds the scene and loads, then checks
 * that the save text, the engine filters, the clips, markers, tempo and, after one more frame, the
 * controls and first step all match. It also checks that a save whose first four characters are
 * changed to ~02~ loads no notes, and a round trip under a comma decimal mark.
 */
using UnityEngine;
using System.Globalization;
using Xunit;

public class SaveLoadTests : SceneTest {
	
	[Fact]
	public void ALoadedSongComesBackValueByValue(){
		Click("Note 0 0");
		playback.SetChannel(AudioPlayback.Channel.Ins2);
		Click("Note 2 1");
		playback.SetChannel(AudioPlayback.Channel.Perc);
		Click("Note 3 9");
		playback.SetChannel(AudioPlayback.Channel.Ins1);
		Click("Page 5");
		Click("Note 15 15");
		EffectsController effects = EffectsController.Instance;
		effects.SetReverbLevel(100.5f);
		effects.SetReverbDecay(2.25f);
		effects.SetDelayLevel(0.25f);
		effects.SetDelayDecay(0.75f);
		effects.ChangeDelayTime(EffectsController.DelayTime.Quarter);
		SoundLoader.Instance.NewSounds(AudioPlayback.Channel.Ins2, 1);
		playback.SetVolume(0.5f, AudioPlayback.Channel.Perc);
		playback.ToggleEffects(true, AudioPlayback.Channel.Perc);
		playback.ToggleEffects(false, AudioPlayback.Channel.Ins1);
		SoundLoader.Instance.ChangeKey(2);
		SoundLoader.Instance.ChangeScale(1);
		AudioListener.volume = 0.5f;
		playback.SetTempo(1.25f);
		string saved = playback.SaveData();
		
		// A fresh scene differs in every saved value.
		Scene.Load();
		// AudioListener.volume is static and outlives Scene.Load, so it is reset by hand for the
		// fresh scene to differ.
		AudioListener.volume = 1;
		Engine.Frame(0.01f);
		Played();
		// The old instances belong to objects that Scene.Load cleared away, so both are fetched
		// again.
		playback = AudioPlayback.Instance;
		effects = EffectsController.Instance;
		Assert.NotEqual(saved, playback.SaveData());
		
		playback.LoadData(saved);
		Assert.Equal(saved, playback.SaveData());
		AudioEchoFilter echo = (AudioEchoFilter)Object.FindObjectOfType(typeof(AudioEchoFilter));
		AudioReverbFilter reverb = (AudioReverbFilter)Object.FindObjectOfType(typeof(AudioReverbFilter));
		Assert.Equal(new[]{100.5f, 2.25f, 0.25f, 0.75f, effects.delayTimes[4]}, new[]{reverb.reverbLevel, reverb.decayTime, echo.wetMix, echo.decayRatio, echo.delay});
		// Tone index 1 gives Tone2, and key G makes row 0 sound index 2, clip (03).
		Assert.Equal("Tone2(03)", Sources("Instrument 2 Channels")[0].clip.name);
		Assert.Equal("A#", MarkersManager.Instance.markers[2].text);
		Assert.Equal(1.25f, playback.bpmControl.pitch);
		
		// The next frame restores the scroller and plays page 1 from its first step at once.
		Engine.Frame(0.01f);
		Scroller scroller = playback.playerController.tempoScroller;
		// Tempo 1.25 minus PlayerController's 0.5 gives knob value 0.75.
		Assert.Equal(0.75f, (scroller.transform.position.x - scroller.left) / scroller.width, 4);
		Assert.Null(Object.FindObjectOfType(typeof(SettingsRefresher)));
		Assert.True(playback.autoPlay && Find("AutoPlay").GetComponent<ToggleButton>().State);
		Assert.True(Find("Page 1").GetComponent<ToggleButton>().State);
		Assert.True(Shown("Note 0 0"));
		// Ins1's note at step 0 row 0 sounds index 2 in G, clip (03).
		Assert.Equal(new[]{"Tone1(03)"}, Played());
		
		playback.ClearSong();
		playback.LoadData("~02~" + saved.Substring(4));
		Assert.False(playback.Ins1NoteList[0,0]);
		
		// A device whose decimal mark is ',' loads its own save back.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		playback.LoadData(playback.SaveData());
		// Restored before the assert, so a failing check leaves no German culture for later tests.
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(1.25f, playback.bpmControl.pitch);
	}
}
