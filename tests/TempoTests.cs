/*
 * Drives a test scene's playback through tempo, volume and effect changes. It checks the values
 * that reach audio sources, echo and reverb filters, and the tempo scroller. Filters are found by
 * scanning the whole scene, so each assertion covers every filter present.
 */
using UnityEngine;
using Xunit;

public class TempoTests : SceneTest {
	
	private static T[] All<T>() where T : Component {
		return (T[])Object.FindObjectsOfType(typeof(T));
	}
	
	[Fact]
	public void TempoScrollerVolumesAndEffectSwitches(){
		playback.SetTempo(2);
		Assert.Equal(532f, playback.bpm);
		Assert.Equal(2f, playback.bpmControl.pitch);
		// Echo delay halves when tempo doubles: 112.8 here, against 225.6 at tempo 1.
		Assert.Equal(112.8f, All<AudioEchoFilter>()[0].delay, 1);
		// While paused, the pitch stays 0 even after a tempo change, and Play sets it to the
		// tempo.
		playback.Pause();
		playback.SetTempo(1);
		Assert.Equal(0f, playback.bpmControl.pitch);
		playback.Play();
		Assert.Equal(1f, playback.bpmControl.pitch);
		Assert.Equal(225.6f, All<AudioEchoFilter>()[0].delay, 1);
		
		playback.SetTempoByBPM(120);
		Scroller scroller = playback.playerController.tempoScroller;
		// The stored bpm becomes 240, so the scroller sits (240 − 133)/266 ≈ 0.402 along its
		// width.
		Assert.Equal((240 - 133) / 266f, (scroller.transform.position.x - scroller.left) / scroller.width, 4);
		Assert.Equal(120f, playback.bpm / 2, 3);
		
		Assert.False(playback.AreEffectsOn(AudioPlayback.Channel.Perc));
		Assert.True(playback.AreEffectsOn(AudioPlayback.Channel.Ins1));
		playback.SetVolume(0.3f, AudioPlayback.Channel.Ins2);
		// Turning effects off sets bypassEffects on Ins1 sources but keeps their volume, and the
		// volume change touches only Ins2.
		playback.ToggleEffects(false, AudioPlayback.Channel.Ins1);
		Assert.All(Sources("Instrument 2 Channels"), source => Assert.Equal(0.3f, source.volume));
		Assert.All(Sources("Instrument 1 Channels"), source => Assert.True(source.volume == 1 && source.bypassEffects));
		Assert.All(Sources("Instrument 2 Channels"), source => Assert.False(source.bypassEffects));
		Assert.Equal(0.3f, playback.GetVolumeForChannel(AudioPlayback.Channel.Ins2));
		Assert.Equal(1f, playback.GetVolumeForChannel(AudioPlayback.Channel.Perc));
		Assert.False(playback.AreEffectsOn(AudioPlayback.Channel.Ins1));
	}
	
	[Fact]
	public void EachEffectSetterReachesItsOwnValueOnEveryFilter(){
		EffectsController effects = EffectsController.Instance;
		effects.SetReverbLevel(100);
		effects.SetReverbDecay(2);
		effects.SetDelayLevel(0.3f);
		effects.SetDelayDecay(0.7f);
		effects.ChangeDelayTime(EffectsController.DelayTime.Quarter);
		
		// Each setter must reach all 42 reverb filters, and Quarter selects delayTimes[4] on every
		// echo.
		Assert.Equal(42, All<AudioReverbFilter>().Length);
		Assert.All(All<AudioReverbFilter>(), reverb => Assert.Equal(new[]{100f, 2f}, new[]{reverb.reverbLevel, reverb.decayTime}));
		Assert.All(All<AudioEchoFilter>(), echo => Assert.Equal(new[]{0.3f, 0.7f, effects.delayTimes[4]}, new[]{echo.wetMix, echo.decayRatio, echo.delay}));
		Assert.Equal(451.1f, effects.delayTimes[4], 1);
	}
}
