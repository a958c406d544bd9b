/*
 * Runs a 16-step sequencer for two melodic channels and one percussion channel. It is clocked by
 * the sample position of an AudioSource whose pitch sets the tempo. Awake builds one AudioSource
 * per row for each channel, Start builds the song pages, and Update splits the clock clip into
 * four beats. On each beat it plays the row sources whose cells are set in the current column.
 * Each page stores three 16x16 grids, and the playback lists Ins1NoteList, Ins2NoteList and
 * PercNoteList are filled from the current page by SetNote and RefreshNotes. SaveData and LoadData
 * turn pages, effect settings and channel settings into a delimited string and back.
 */
using UnityEngine;
using System;
using System.Globalization;

public class AudioPlayback : MonoBehaviour {
	
	private static AudioPlayback instance;
	
	// Graphics and rendering related variables	
	private string[] drumMarkers = new string[]{"KICK 1", "KICK 2", "SNARE 1", "SNARE 2", "HAT 1", "HAT 2", "PERC 1", "PERC 2", "PERC 3", "PERC 4", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	/// <summary>
	/// Indexed by the Channel ordinal in SetColors, so it needs entries 0, 1 and 2 for Ins1, Ins2
	/// and Perc.
	/// </summary>
	public Color[] viewColors;
	/// <summary>
	/// Alpha given to the note-off materials' tint in SetColors; opacityOn is the same for note-on
	/// materials.
	/// </summary>
	public float opacityOff;
	public float opacityOn;
	
	public enum Channel {
		Ins1,
		Ins2,
		Perc
	};
	/// <summary>
	/// Channel whose grid is on view and which SetNote edits; change it through SetChannel so
	/// colours, markers and cells follow.
	/// </summary>
	public Channel currentChannel;
	
	// UI Controllers
	public PageControl pageController;
	public OptionsControl optionsController;
	public PlayerController playerController;
	
	public Transform seekBar;
	
	
	//Timing
	private Page[] pages;
	
	/// <summary>
	/// Kept at 266 times the clock pitch by SetTempo; EffectsController reads it to size echo
	/// delays.
	/// </summary>
	public float bpm;
	/// <summary>
	/// Tempo as a pitch multiplier for the clock source, kept while paused so Play can restore it.
	/// </summary>
	private float bpmPitch = 1.0f;
	/// <summary>
	/// While false, SetNote sounds a note the user turns on, since Update fires no beats.
	/// </summary>
	private bool playing = true;
	
	public Material[] noteOnMaterials;
	public Material[] noteOffMaterials;
	/// <summary>
	/// How many samples before a beat point Update may fire it; Play's delay holds the early notes
	/// back by the remaining distance.
	/// </summary>
	public int sampleBuffer;
	
	[HideInInspector]
	public AudioSource bpmControl;
	
	//Tracks
	private AudioSource[] ins1Sources;
	private AudioSource[] ins2Sources;
	private AudioSource[] percSources;
	
	/// <summary>
	/// Playback grids indexed [step, row] and read by Update; the pages hold the stored notes.
	/// </summary>
	public bool[,] Ins1NoteList { get; set; }
	public bool[,] Ins2NoteList { get; set; }
	public bool[,] PercNoteList { get; set; }
	
	/// <summary>
	/// Visible cells, indexed [step, row] like the note lists.
	/// </summary>
	public Note[,] Notes { get; set; }
	
	/// <summary>
	/// Every echo and reverb filter found after Awake adds its own; the Set* methods change all of
	/// them together.
	/// </summary>
	private AudioEchoFilter[] fxFiltersDelay;
	private AudioReverbFilter[] fxFiltersReverb;
			
	/// <summary>
	/// Bars played since start; notesBar is this modulo 4 and picks which four steps of the page
	/// play.
	/// </summary>
	private int currentBar = 0;
	private int currentBeat = 0;
	/// <summary>
	/// The four beat points in clock samples, at each quarter of the clip; the last equals the clip
	/// length.
	/// </summary>
	private float[] sampleBeats;
	private int notesBar;
	
	private Page currentPage;
	public bool autoPlay = false;
	private int currentPageIndex;
	
	/// <summary>
	/// Holds its own arrays, so edits to the page that was copied don't reach it.
	/// </summary>
	private Page copiedPage;
	
	private bool stopped = false;
		
	public static AudioPlayback Instance{
		get{
			return instance;
		}
	}
	
	public void Awake(){
		instance = this;
		
		bpmControl = GetComponent<AudioSource>();
		
		//Setup note lists
		Ins1NoteList = new bool[16,16];
		Ins1NoteList.Initialize();
		
		Ins2NoteList = new bool[16,16];
		Ins2NoteList.Initialize();
		
		PercNoteList = new bool[16,16];
		PercNoteList.Initialize();
		
		// Each Note puts itself here in its Awake.
		Notes = new Note[16,16];
				
		//Setup instrument sources
		ins1Sources = new AudioSource[16];
		
		// The holder only groups the sources in the hierarchy; source i plays row i of the Ins1
		// grid.
		Transform inst1Holder = new GameObject("Instrument 1 Channels").transform;
		
		for(int i = 0; i < ins1Sources.Length; i++){
	
			var chan = new GameObject("AudioChannel "+(i+1), typeof(AudioSource));	
			// On desktop each source carries its own echo and reverb. On iPhone and Android the
			// filters are added to the listener further down instead.
			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
				chan.AddComponent<AudioEchoFilter>();
				chan.AddComponent<AudioReverbFilter>();
			}
		
			// Sources stay silent until Update or SetNote plays them.
			chan.GetComponent<AudioSource>().playOnAwake = false;
			chan.transform.parent = inst1Holder;
			
			ins1Sources[i] = chan.GetComponent<AudioSource>();
		}
	
	
	
		ins2Sources = new AudioSource[16];
		
		Transform inst2Holder = new GameObject("Instrument 2 Channels").transform;
		
		for(int i = 0; i < ins2Sources.Length; i++){
	
			var chan = new GameObject("AudioChannel "+(i+1), typeof(AudioSource));	
			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
				chan.AddComponent<AudioEchoFilter>();
				chan.AddComponent<AudioReverbFilter>();
			}
			
		
			chan.transform.parent = inst2Holder;
			chan.GetComponent<AudioSource>().playOnAwake = false;
			ins2Sources[i] = chan.GetComponent<AudioSource>();
		}
		
	
		// Only ten percussion rows exist; SetChannel hides grid rows 10 to 15 while Perc is on
		// view.
		percSources = new AudioSource[10];
		
		Transform percHolder = new GameObject("Percussion Channels").transform;
		
		for(int i = 0; i < percSources.Length; i++){
	
			var chan = new GameObject("AudioChannel "+(i+1), typeof(AudioSource));	
			if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
				chan.AddComponent<AudioEchoFilter>();
				chan.AddComponent<AudioReverbFilter>();
			}
			
			chan.transform.parent = percHolder;
			chan.GetComponent<AudioSource>().playOnAwake = false;
			// Percussion starts with effects bypassed, which AreEffectsOn reports until
			// ToggleEffects changes it.
			chan.GetComponent<AudioSource>().bypassEffects = true;
			percSources[i] = chan.GetComponent<AudioSource>();
		}
		

		// An AudioListener must be in the scene on mobile, or the lookup yields null and the next
		// line throws.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			AudioListener listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
			listener.gameObject.AddComponent<AudioEchoFilter>();
			listener.gameObject.AddComponent<AudioReverbFilter>();		
		}
		
		fxFiltersDelay = FindObjectsOfType(typeof(AudioEchoFilter)) as AudioEchoFilter[];
		fxFiltersReverb = FindObjectsOfType(typeof(AudioReverbFilter)) as AudioReverbFilter[];
		
		SetupFilterDefaultValues();
		
	}
	
	public void OnApplicationQuit(){
		instance = null;
	}	
		
	/// <summary>
	/// Gives every collected filter the same starting reverb and echo; the setters below later
	/// change single parameters on all of them.
	/// </summary>
	private void SetupFilterDefaultValues(){
	
		foreach(AudioReverbFilter reverb in fxFiltersReverb){
			reverb.dryLevel = 00.000f;
			reverb.room = -1000f;
			reverb.roomHF = -500f;
			reverb.roomLF = 0;
			reverb.decayTime = 4.759f;
			reverb.decayHFRatio = 0.7f;
			reverb.reflectionsLevel = -1230.000f;
			reverb.reflectionsDelay = 0f;
			reverb.reverbLevel = 287.156f;
			reverb.reverbDelay = 0.029f;
			reverb.hfReference = 5000.000f;
			reverb.lfReference = 250.000f;
			reverb.diffusion = 100.000f;
			reverb.density = 100.000f;
		}
		
		foreach(AudioEchoFilter echo in fxFiltersDelay){			
			echo.delay = 500.000f; //Time in milliseconds
			echo.decayRatio = 0.500f;
			echo.wetMix = 0.500f;
			echo.dryMix = 0.900f;
		}
	}
	
	/// <summary>
	/// Called by EffectsController, which keeps the value; these setters only push it to every
	/// filter.
	/// </summary>
	public void SetReverbLevel(float reverbLevel){
		foreach(AudioReverbFilter reverb in fxFiltersReverb){
			reverb.reverbLevel = reverbLevel;
		}
	}
	
	public void SetReverbDecay(float reverbDecay){
		foreach(AudioReverbFilter reverb in fxFiltersReverb){
			reverb.decayTime = reverbDecay;
		}
	}
	
	public void SetDelayTime(float delayTime){
		foreach(AudioEchoFilter echo in fxFiltersDelay){			
			echo.delay = delayTime; //Time in milliseconds
		}
	}
	
	public void SetDelayLevel(float delayLevel){
		foreach(AudioEchoFilter echo in fxFiltersDelay){			
			echo.wetMix = delayLevel;
		}
	}
	
	public void SetDelayDecay(float delayDecay){
		foreach(AudioEchoFilter echo in fxFiltersDelay){			
			echo.decayRatio = delayDecay;
		}
	}
	
	/// <summary>
	/// Writes the cell to both the playback list and the current page, so Update plays it and
	/// paging or saving keeps it. Time is the step and Pitch the row, both 0 to 15. A percussion
	/// Pitch must be below 10 to be previewed, as there are ten sources.
	/// </summary>
	public void SetNote(int Time, int Pitch, bool value, bool userInput = false){
	
		if(currentChannel == Channel.Ins2){
			//Set note
		   	Ins2NoteList[Time,Pitch] = value;	
		   	currentPage.ins2Notes[Time,Pitch] = value;
			
			//Play note
			if(!playing && userInput && value)
				ins2Sources[Pitch].Play();
			
		}else if(currentChannel == Channel.Ins1){
			//Set note
		   	Ins1NoteList[Time,Pitch] = value;	
		   	currentPage.ins1Notes[Time,Pitch] = value;
			
			if(!playing && userInput && value)
				ins1Sources[Pitch].Play();
			
		}else if(currentChannel == Channel.Perc){
			//Set note
			PercNoteList[Time,Pitch] = value;
			currentPage.percNotes[Time,Pitch] = value;
			
			//Play note
			if(!playing && userInput && value)
				percSources[Pitch].Play();
			
		}
		
	}
	
	public void CancelAutoPlay(){
		autoPlay = false;
		optionsController.autoPlayButton.SetState(false);
	}
	
	/// <summary>
	/// Redraws every cell from the current page for the new channel. Each cell is shown first so
	/// rows hidden under Perc return, and under Perc rows 10 to 15 are hidden again.
	/// </summary>
	public void SetChannel(Channel newChannel){
		currentChannel = newChannel;
		
		SetColors();
		
		for(int i = 0; i < 16; i++){
			for(int j = 0; j < 16; j++){
				
				Notes[j,i].gameObject.active = true;
					
				if(currentChannel == Channel.Ins1){
						
					// Instrument rows are labelled with note names from the current sound indexes,
					// percussion rows with drumMarkers.
					MarkersManager.Instance.SetMarkers();			
					Notes[j,i].SetState(currentPage.ins1Notes[j,i], false);
						
				}else if(currentChannel == Channel.Ins2){
						
					MarkersManager.Instance.SetMarkers();				
					Notes[j,i].SetState(currentPage.ins2Notes[j,i], false);
						
				}else{
					
					MarkersManager.Instance.SetMarkers(drumMarkers);
				
					if(i >= 10)
						Notes[j,i].gameObject.SetActiveRecursively(false);
					
					Notes[j,i].SetState(currentPage.percNotes[j,i], false);
						
				}
				
			}
		}
	}
	
	/// <summary>
	/// Recolours the shared note materials and marker labels with the current channel's colour,
	/// keeping each group's own alpha.
	/// </summary>
	private void SetColors(){
		
		Color nowColor = viewColors[(int)currentChannel];
					

		foreach(Material mat in noteOffMaterials){
			mat.SetColor("_TintColor", new Color(nowColor.r,nowColor.g,nowColor.b,opacityOff));
		}
		
		foreach(Material mat in noteOnMaterials){
			mat.SetColor("_TintColor", new Color(nowColor.r, nowColor.g, nowColor.b, opacityOn));
		}
				
		MarkersManager.Instance.SetMarkerColors(new Color(nowColor.r,nowColor.g,nowColor.b,0.2f));
		
	}
	
	/// <summary>
	/// index must be within pages; the Page itself becomes currentPage, so later SetNote calls edit
	/// it directly.
	/// </summary>
	public void ChangePage(int index){
		
		currentPageIndex = index;
		currentPage = pages[index];
		
		RefreshNotes();
	}
	
	/// <summary>
	/// For the channel on view, the page's notes go to the cells through SetState; the other two
	/// channels' playback lists are copied straight from the page.
	/// </summary>
	private void RefreshNotes(){
		for(int i = 0; i < 16; i++){
			for(int j = 0; j < 16; j++){
				
				if(currentChannel == Channel.Ins1){
					Notes[j,i].SetState(currentPage.ins1Notes[j,i], false);
					Ins2NoteList[j,i] = currentPage.ins2Notes[j,i];
					PercNoteList[j,i] = currentPage.percNotes[j,i];
				}else if(currentChannel == Channel.Ins2){
					Notes[j,i].SetState(currentPage.ins2Notes[j,i], false);
					Ins1NoteList[j,i] = currentPage.ins1Notes[j,i];
					PercNoteList[j,i] = currentPage.percNotes[j,i];
				}else if(currentChannel == Channel.Perc){
					Notes[j,i].SetState(currentPage.percNotes[j,i], false);
					Ins1NoteList[j,i] = currentPage.ins1Notes[j,i];
					Ins2NoteList[j,i] = currentPage.ins2Notes[j,i];
				}
				
			}
		}
	}
	
	// Use this for initialization
	public void Start () {
	
		//Set initial Colors
		SetColors();
		
		//Prepare song pages
		pages = new Page[PageControl.pageCount];
		
		// Every page gets its own empty grids; PageControl.pageCount fixes how many pages exist.
		for(int i = 0; i < pages.Length; i++){
			pages[i] = new Page();
			pages[i].ins1Notes = new bool[16,16];
			pages[i].ins2Notes = new bool[16,16];	
			pages[i].percNotes = new bool[16,16];
		}
		
		//Set Current Page
		currentPage = pages[0];
		
		sampleBeats = new float[4];
		
		// Quarter points of the clock clip: a clip of 44,100 samples gives 11,025, 22,050, 33,075
		// and 44,100.
		for(int j = 0; j < 4; j++)
			sampleBeats[j] = (bpmControl.clip.samples/4f)*(j+1);
		
		// SetChannel reads Notes, which is filled by now because Unity runs every Awake before any
		// Start for objects present at load.
		SetChannel(Channel.Ins1);
	}
	
	/// <summary>
	/// Returns null for any value outside the three members.
	/// </summary>
	private AudioSource[] GetSourcesForChannel(Channel channel){
		
		AudioSource[] sources = null;
		
		switch(channel){
		case Channel.Ins1:
			sources = ins1Sources;
			break;
		case Channel.Ins2:
			sources = ins2Sources;
			break;
		case Channel.Perc:
			sources = percSources;
			break;
		}
		
		return sources;
	}
	
	/// <summary>
	/// Sets every source of the channel alike.
	/// </summary>
	public void SetVolume(float newvalue, Channel channel){
		
		AudioSource[] sources = GetSourcesForChannel(channel);
		
		foreach(AudioSource source in sources)
			source.volume = newvalue;
		
	}
	
	public void ToggleEffects(bool value, Channel channel){
		
		AudioSource[] sources = GetSourcesForChannel(channel);
		
		foreach(AudioSource source in sources)
			source.bypassEffects = !value;
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		//Each beat is 1/4 of the total song.
		//Get the current bar.
		//Check the current position to trigger new notes
		var currentSample = bpmControl.timeSamples;
		
		// currentBeat is the index of the beat point being waited for.
		bool isBeat = false;
		
		switch(currentBeat){
		case 0:
			// The upper bound stops beat 0 from firing after beat 3 fired early but before the
			// clip wrapped. For example, with 44,100 samples and a buffer of 1,024, beat 3 fires
			// at 43,500, and a frame at 43,900 is not below 22,050.
			isBeat = (currentSample + sampleBuffer >= sampleBeats[0] && currentSample < sampleBeats[1]);
			break;
		case 1:
		case 2:	
			isBeat = (currentSample + sampleBuffer >= sampleBeats[currentBeat]);
			break;
		case 3:
			// Beat point 3 is the clip end, which the position can skip by wrapping. A position
			// below beat point 1 shows the wrap happened, so the beat fires late rather than
			// never.
			isBeat = (currentSample+sampleBuffer >= sampleBeats[3]) || (currentSample < sampleBeats[1]);
			break;
		}
		
		if(isBeat){	
			
			// Samples still to go until the beat point, passed to Play to line the note up. A frame
			// that comes after the beat point plays the note at once: the distance is then negative,
			// or, for beat 3 once the clip has wrapped, more than sampleBuffer.
			float samplesToBeat = sampleBeats[currentBeat] - currentSample;
			// With sampleBuffer 1,024, a beat point at 22,050 and the clock at 21,500, the delay
			// is 550 samples; at 22,300 it is 0.
			ulong delay = (samplesToBeat > sampleBuffer) ? 0 : (ulong)Math.Max(0f, samplesToBeat);
					
			// The column played is the one after the detected point: reaching the clip end rolls
			// to beat 0 of the next bar.
			currentBeat = (1+currentBeat)%4;
			
			if(currentBeat == 0){
				currentBar++;
				// One clip is one bar, and the column is notesBar*4+currentBeat, so bar 6 beat 2
				// plays column 10, and every fourth bar wraps to column 0.
				notesBar = currentBar%4;
			}
					
			//Trigger the notes
			seekBar.position = new Vector3(1.2f*currentBeat+(4.8f*(currentBar%4)),9,0);
			
			// At the first step of each four-bar cycle, autoplay turns to the next page, wrapping
			// after the last. This happens before the note lists are read, so the new page's step
			// 0 plays.
			if(notesBar == 0 && currentBeat == 0 && autoPlay && !stopped){
				
				stopped = false;
				currentPageIndex = (currentPageIndex+1)%PageControl.pageCount;
				ChangePage(currentPageIndex);
				pageController.SilentButtonChange(pageController.buttons[currentPageIndex]);
			}
			
			// i is the row; each set cell restarts its row's source, cutting off what it was
			// playing. Only the channel on view animates its cell.
			for(int i = 0; i < 16; i++){
				if(Ins2NoteList[notesBar*4+currentBeat, i]){
					
					ins2Sources[i].Stop();
					ins2Sources[i].Play(delay);
					
					if(currentChannel == Channel.Ins2){
						Notes[notesBar*4+currentBeat, i].Hit();
					}
					
				}
				
				if(Ins1NoteList[notesBar*4+currentBeat, i]){
				
					ins1Sources[i].Stop();
					ins1Sources[i].Play(delay);
					
					if(currentChannel == Channel.Ins1){
						Notes[notesBar*4+currentBeat, i].Hit();
					}
				}
				
				// Percussion cells must stay in rows 0 to 9, the range of percSources.
				if(PercNoteList[notesBar*4+currentBeat, i]){
				
					percSources[i].Stop();
					percSources[i].Play(delay);
					
					if(currentChannel == Channel.Perc){
						Notes[notesBar*4+currentBeat, i].Hit();
					}
				}
			
			}
		}		
	}
	
	public void CopyPage(){
		copiedPage = new Page();
		copiedPage.ins1Notes = new bool[16,16];
		copiedPage.ins2Notes = new bool[16,16];
		copiedPage.percNotes = new bool[16,16];
		
		// Array.Copy with length 256 copies all cells of a 16x16 array in row-major order.
		Array.Copy(currentPage.ins2Notes, copiedPage.ins2Notes, 256);
		Array.Copy(currentPage.ins1Notes, copiedPage.ins1Notes, 256);
		Array.Copy(currentPage.percNotes, copiedPage.percNotes, 256);
	}
	
	/// <summary>
	/// Overwrites the current page's cells in place and redraws; does nothing before CopyPage has
	/// run.
	/// </summary>
	public void PastePage(){
		if(copiedPage != null){
			Array.Copy(copiedPage.ins2Notes, currentPage.ins2Notes, 256);
			Array.Copy(copiedPage.ins1Notes, currentPage.ins1Notes, 256);
			Array.Copy(copiedPage.percNotes, currentPage.percNotes, 256);
		
			RefreshNotes();
		}
	}
	
	/// <summary>
	/// Gives each page new empty grids. ChangePage then refreshes the cells and playback lists from
	/// the emptied page 0.
	/// </summary>
	public void ClearSong(){
		for(int i = 0; i < pages.Length; i++){
			pages[i].ins1Notes = new bool[16,16];
			pages[i].ins2Notes = new bool[16,16];		
			pages[i].percNotes = new bool[16,16];
		}	
		
		ChangePage(0);
		pageController.ChangeSelection(0);
		CancelAutoPlay();
	}
	
	/// <summary>
	/// Reads source 0 only; this stands for the channel because SetVolume and ToggleEffects set
	/// every source alike, and GetVolumeForChannel relies on the same.
	/// </summary>
	public bool AreEffectsOn(Channel channel){
		
		bool turnOn = false;
		
		switch(channel){
		case Channel.Ins1:
			turnOn = !ins1Sources[0].bypassEffects;
			break;
		case Channel.Ins2:
			turnOn = !ins2Sources[0].bypassEffects;
			break;
		case Channel.Perc:
			turnOn = !percSources[0].bypassEffects;
			break;
		}

		return turnOn;
	}
	
	public float GetVolumeForChannel(Channel channel){
		
		float vol = 0;
		
		switch(channel){
		case Channel.Ins1:
			vol = ins1Sources[0].volume;
			break;
		case Channel.Ins2:
			vol = ins2Sources[0].volume;
			break;
		case Channel.Perc:
			vol = percSources[0].volume;
			break;
		}
		
		return vol;
	}
	
	/// <summary>
	/// Loads clips from Resources by path plus a two-digit, one-based number in brackets.
	/// Percussion row i gets i+1, while an instrument row gets its SoundLoader index plus one, so
	/// index 4 loads path + "(05)". A missing resource leaves a null clip.
	/// </summary>
	public void LoadClips(Channel channel, string path){	
		if(channel == Channel.Perc){
			for(int i = 0; i < percSources.Length; i++){
				percSources[i].clip =  Resources.Load(path + "("+(i+1).ToString().PadLeft(2,'0')+")", typeof(AudioClip)) as AudioClip;
			}	
		}else if(channel == Channel.Ins1){	
			
			int[] indexes = SoundLoader.Instance.GetCurrentSoundIndexes();
			
			for(int i = 0; i < 16; i++){
				ins1Sources[i].clip =  Resources.Load(path + "("+(indexes[i]+1).ToString().PadLeft(2,'0')+")", typeof(AudioClip)) as AudioClip;
			}
			
		}else if(channel == Channel.Ins2){			
			
			int[] indexes = SoundLoader.Instance.GetCurrentSoundIndexes();
			
			for(int i = 0; i < 16; i++){
				ins2Sources[i].clip =  Resources.Load(path + "("+(indexes[i]+1).ToString().PadLeft(2,'0')+")", typeof(AudioClip)) as AudioClip;
			}
			
		}	
		
	}
	
	/// <summary>
	/// Restoring the pitch lets timeSamples advance again, so Update resumes firing beats.
	/// </summary>
	public void Play(){
		playing = true;
		seekBar.gameObject.active = true;
		bpmControl.pitch = bpmPitch;
	}
	
	public void Pause(){
		playing = false;
		// Pitch 0 freezes the clock position so no beat fires; bpmPitch is left for Play.
		bpmControl.pitch = 0.0f;
	}
	
	/// <summary>
	/// bpm is set before RecalculateDelayTimes because that reads it; a pitch of 0.5 gives 133.
	/// While paused only the stored pitch changes.
	/// </summary>
	public void SetTempo(float newTempo){
		bpmPitch = newTempo;
		bpm = 266.0f * bpmPitch;
		EffectsController.Instance.RecalculateDelayTimes();
		
		if(playing) bpmControl.pitch = bpmPitch;
	}

	public void SetTempoByBPM(float newBpm){
		// Maps bpm to a scroller position: 133 gives (266-133)/266 = 0.5, and 199.5 gives 1.0.
		playerController.tempoScroller.SetValue((newBpm*2-133)/266.0f);
	}
	
	/// <summary>
	/// Puts digits from repeated division into the right end of a 32-slot array, joins all 32 and
	/// trims leading zeros. In base 2, 6 gives "110", and 0 gives an empty string that Load01's
	/// PadLeft turns into sixteen zeros.
	/// </summary>
	private string DecimalToBase(int iDec, int numbase) {		
		string strBin = string.Empty;
		int[] result = new int[32];
		int index = 32;	
			
		while (iDec > 0) {
			int rest = iDec % numbase;
			result[--index] = rest;
			iDec = iDec/ numbase;
		}
					
		for (int i = 0; i < result.Length; i++){
			strBin += result.GetValue(i);
		}
		
		strBin = strBin.TrimStart(new char[]{'0'});
		
		return strBin;						
	}
	
	/// <summary>
	/// Format: "~01~", then pages joined by '|', each holding 16 steps joined by '*', each step
	/// "ins1&amp;ins2&amp;perc". After that come '^' sections for effects, channel sounds, key and
	/// scale, and listener volume and tempo.
	/// </summary>
	public string SaveData(){
		string saveString = string.Empty;
		
		//Prepend save format version
		saveString += "~01~";
		
		//Now song data
		for(int i = 0; i < pages.Length; i++){	
			for(int j = 0; j < 16; j++){
					
					int ins1NotesDec = 0;			
					int ins2NotesDec = 0;
					int percNotesDec = 0;
					
					// Bit k is set when row k is on, so rows 0 and 3 give 1 + 8 = 9.
					for(int k = 0; k < 16; k++){
						
						if(pages[i].ins1Notes[j,k])
							ins1NotesDec += (int)Mathf.Pow(2, k);
				
						if(pages[i].ins2Notes[j,k])
							ins2NotesDec += (int)Mathf.Pow(2, k);
						
						if(pages[i].percNotes[j,k])
							percNotesDec += (int)Mathf.Pow(2, k);
					}
					
					saveString += ins1NotesDec +"&"+ins2NotesDec+"&"+percNotesDec;

					if(j != 15)
						saveString += "*";					
			}
			
			if(i != pages.Length-1)
				saveString += "|";					
			
		}
		
		//Now the filter data
		// Decimals are written with '.' whatever the device's locale, as Load01 reads them.
		NumberFormatInfo provider = NumberFormatInfo.InvariantInfo;
		saveString += "^"+EffectsController.Instance.reverbLevel.ToString(provider)+"*"+EffectsController.Instance.reverbDecay.ToString(provider)+"|"
							+EffectsController.Instance.delayLevel.ToString(provider)+"*"+EffectsController.Instance.delayDecay.ToString(provider)+"*"+((int)EffectsController.Instance.currentDelay);
		
		// Each channel writes its tone or kit, volume, and "1" when effects are on or "0" when
		// bypassed.
		saveString += "^"+SoundLoader.Instance.ins1Tone+"*"+ins1Sources[0].volume.ToString(provider)+"*"+(ins1Sources[0].bypassEffects?"0":"1")+"|"
						+SoundLoader.Instance.ins2Tone+"*"+ins2Sources[0].volume.ToString(provider)+"*"+(ins2Sources[0].bypassEffects?"0":"1")+"|"
						+SoundLoader.Instance.percKit+"*"+percSources[0].volume.ToString(provider)+"*"+(percSources[0].bypassEffects?"0":"1");
		
		saveString += "^"+(int)SoundLoader.Instance.currentKey+"*"+(int)SoundLoader.Instance.currentScale;
		
		saveString += "^"+AudioListener.volume.ToString(provider)+"*"+bpmPitch.ToString(provider);
		return saveString;
	}
	
	/// <summary>
	/// Splitting "~01~payload" on '~' gives an empty first element, the version, then the payload.
	/// An unknown version loads nothing, but the steps after the switch still run.
	/// </summary>
	public void LoadData(string dataString){
		
		Play();
		
		//Get save format version
		string[] allData = dataString.Split(new char[]{'~'});
		
		string versionString = allData[1];
		string inputString = allData[2];
		
		switch(versionString){
		case "01":		
			//load 01
			Load01(inputString);
			break;
		}
	
		// Places playback on the last beat of page 7 with autoplay on, so the next beat rolls to
		// bar 4, step 0, and Update advances to page (7+1) % pageCount. At 0.9 s the clock sits
		// below beat point 1 whenever the clip is longer than 1.8 s, meeting beat 3's wrap test on
		// the next frame.
		pageController.ChangeSelection(7);
		currentBar = 3;
		currentBeat = 3;
		currentPageIndex = 7;
		bpmControl.time = 0.9f;
		
		
		optionsController.autoPlayButton.SetState(true);
		autoPlay = true;
	}
	
	/// <summary>
	/// Reads the fields in the order SaveData writes them.
	/// </summary>
	public void Load01(string dataString){
		
		//Page Data
		string[] data = dataString.Split(new char[]{'^'});
		string[] pagesInMemory = data[0].Split(new char[]{'|'});
		
		// Only as many pages as the data holds are replaced, and the rest keep their notes; each
		// page needs all 16 step entries.
		for(int i = 0; i < pagesInMemory.Length; i++){
			
			pages[i] = new Page();
			pages[i].ins1Notes = new bool[16,16];
			pages[i].ins2Notes  = new bool[16,16];	
			pages[i].percNotes = new bool[16,16];
			
			string[] memoryBars = pagesInMemory[i].Split(new char[]{'*'});
			
			for(int j = 0; j < 16; j++){
				
				string[] channelsString = memoryBars[j].Split(new char[]{'&'});
				
				string ins1BinaryString = DecimalToBase(int.Parse(channelsString[0]),2).PadLeft(16,'0');
				string ins2BinaryString = DecimalToBase(int.Parse(channelsString[1]),2).PadLeft(16,'0');
				string percBinaryString = DecimalToBase(int.Parse(channelsString[2]),2).PadLeft(16,'0');
	
				for(int k = 0; k < 16; k++){
					// Character 15-k is bit k: 9 pads to "0000000000001001", turning on rows 0 and
					// 3.
					pages[i].ins1Notes[j,k] = (ins1BinaryString[15-k] == '1');	
					pages[i].ins2Notes[j,k] = (ins2BinaryString[15-k] == '1');	
					pages[i].percNotes[j,k] = (percBinaryString[15-k] == '1');	
				}
			}
		}
	
	
		//EFX data
		
		//Hack for numer format for platform's
		NumberFormatInfo provider = new CultureInfo("", false).NumberFormat;
			// '.' matches the invariant format SaveData writes decimals in.
			provider.NumberDecimalSeparator = ".";
		
		
		string[] filters = data[1].Split(new char[]{'|'});
		
		string[] reverbData = filters[0].Split(new char[]{'*'});		
		EffectsController.Instance.SetReverbLevel(float.Parse(reverbData[0], provider));
		EffectsController.Instance.SetReverbDecay(float.Parse(reverbData[1], provider));
		
		string[] delayData = filters[1].Split(new char[]{'*'});		
		EffectsController.Instance.SetDelayLevel(float.Parse(delayData[0], provider));
		EffectsController.Instance.SetDelayDecay(float.Parse(delayData[1], provider));
		
		// The stored delay is the DelayTime ordinal; turning it back into the enum also applies
		// its echo time.
		EffectsController.Instance.ChangeDelayTime((EffectsController.DelayTime)(int.Parse(delayData[2])));
		
		// Sound and channel data
		string[] sounds = data[2].Split(new char[]{'|'});
		
		string[] ins1 = sounds[0].Split(new char[]{'*'});
		string[] ins2 = sounds[1].Split(new char[]{'*'});
		string[] perc = sounds[2].Split(new char[]{'*'});
		
		// Each channel's settings are applied as its sound number, then volume, then effects on
		// when the flag is "1".
		SoundLoader.Instance.NewSounds(Channel.Ins1, int.Parse(ins1[0]));
		SetVolume(float.Parse(ins1[1], provider), Channel.Ins1);
		ToggleEffects(ins1[2] == "1", Channel.Ins1);
		
		SoundLoader.Instance.NewSounds(Channel.Ins2, int.Parse(ins2[0]));
		SetVolume(float.Parse(ins2[1], provider), Channel.Ins2);
		ToggleEffects(ins2[2] == "1", Channel.Ins2);
		
		SoundLoader.Instance.NewSounds(Channel.Perc, int.Parse(perc[0]));
		SetVolume(float.Parse(perc[1],provider), Channel.Perc);
		ToggleEffects(perc[2] == "1", Channel.Perc);
		
		//Key Data
		string[] keyscaleData = data[3].Split(new char[]{'*'});
		SoundLoader.Instance.ChangeKey(int.Parse(keyscaleData[0]));
		SoundLoader.Instance.ChangeScale(int.Parse(keyscaleData[1]));
		
		//Misc
		string[] miscData = data[4].Split(new char[]{'*'});
		AudioListener.volume = float.Parse(miscData[0], provider);
		// Tempo goes last; SetTempo recomputes echo times for the delay setting loaded above.
		SetTempo(float.Parse(miscData[1], provider));
		
		// make sure settings are the same
		new GameObject("SetSettingsAfterLoad",typeof(SettingsRefresher));
				
	}
	
}
