/*
 * Plays game music, ambient loops and sound effects on one persistent Unity object and works out
 * each sound's volume from a text table. The Audio class reads the table from the "SFX/audio"
 * resource in loadAudio, which fills three dictionaries: volume groups, sound tags and sounds.
 * Tag-based calls such as playInterfaceSound and playDelayedMp3 go from a tag to a filename and a
 * volume, then hand the clip to AudioBehaviourScript. That component owns four fixed AudioSources
 * plus short-lived extra ones, and it uses Unity's Invoke timers for delayed effects and for
 * moving to the next playlist track. loadAudio must run before tag lookups, and PassPlaylist must
 * run before the music timer fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kingdoms;
using static Kingdoms.Sound;
using Kingdoms.Unity.Helper;
using UnityEngine;
using AssetLoading;
public class Audio
{
		/// <summary>
		/// Channel numbers accepted by GetSource and playMp3: 0 is the music source, 1 the
		/// environmental source and 2 the sound-effect source.
		/// </summary>
		public const int MP3_MUSIC = 0;
		public const int MP3_ENVIRONMENT = 1;
		public const int MP3_SFX = 2;

		private PlayList playListStore;
        private AudioBehaviourScript source;
		/// <summary>
		/// Static, so every Audio instance shares this one object. The constructor names it and
		/// adds the behaviour component to it.
		/// </summary>
		private readonly static GameObject audioGObject = new GameObject();
        public int one = 1;
        //Dictionaries
        private Dictionary<string, AUDIO_VolumeGroup> volumeGroupsDictionary =
            new Dictionary<string, AUDIO_VolumeGroup>();
        private Dictionary<string, AUDIO_SoundTags> soundTagsDictionary =
            new Dictionary<string, AUDIO_SoundTags>();
        private Dictionary<string, AUDIO_Sound> soundsDictionary =
            new Dictionary<string, AUDIO_Sound>();
        private Dictionary<string, SFX_DATA> soundDataDictionary =
            new Dictionary<string, SFX_DATA>();
		/// <summary>
		/// AddComponent runs the component's Awake right away, so all four AudioSources exist
		/// before SetAudioController links the component back to this instance.
		/// </summary>
		public Audio ()
		{
            audioGObject.name = "AudioManager";
            audioGObject.AddComponent<AudioBehaviourScript>();
            source = audioGObject.GetComponent<AudioBehaviourScript>();
            source.SetAudioController(this);
		}

		public void unloadUnplayingSounds ()
		{

		}

		/// <summary>
		/// Values above 1 are logged and ignored, which leaves the old volume in place. Values of 1
		/// or less are passed straight to the AudioSource.
		/// </summary>
		public void setCurrentMP3Volume (float volume, int channel)
		{
            AudioSource source = this.GetSource(channel);
            if (volume <= 1f)
            {
                source.volume = volume;
            }
            else
            {
                LogHelper.Log(LogHelper.LogLevel.FINE, "Volume greater than 1: setCurrentMP3Volume");
            }
		}

		public bool isMP3Playing (int channel)
		{
            AudioSource source = this.GetSource(channel);
            return source.isPlaying;
		}

		/// <summary>
		/// Returns true whenever the source is not playing, so a stopped source or one that never
		/// started also counts as paused.
		/// </summary>
		public  bool isMP3Paused (int channel)
		{
            AudioSource source = this.GetSource(channel);
            if (source.isPlaying)
            {
                return false;
            }
            return true;
		}

		public void pauseMp3 (int channel)
		{
        }

		public  void resumeMp3 (int channel)
		{
        }

		public void stopMp3 (int channel)
		{
            AudioSource source = this.GetSource(channel);
            source.Stop();
        }

		/// <summary>
		/// Only plays when the SFX setting is on. The tag resolves to a filename, and the ".mp3"
		/// suffix is removed because fetchAudio takes names without it. The Music folder is tried
		/// first and the SFX folder second. The delay is in milliseconds, as PlayDelayedSoundEffect
		/// shows.
		/// </summary>
		public  void playDelayedMp3(string tag, int delay)
		{
			if ( !Program.mySettings.SFX )
				return ;

			string filename = getFilenameFromTag(tag);
			filename = filename.Replace(".mp3", string.Empty);
			// An unknown tag resolves to an empty filename, so nothing is scheduled.
			if(filename == string.Empty)
				return;
            AudioClip myClip = AssetLoader.instance.fetchAudio(AssetPaths.Music, filename);
            if (myClip == null)
                myClip = AssetLoader.instance.fetchAudio(AssetPaths.SFX, filename);
            source.SourceDelayedSoundEffects.clip = myClip;
            source.PlayDelayedSoundEffect(delay);
		}

		/// <summary>
		/// Loads from the Music folder onto the music source and plays it through PlayMp3Once. That
		/// call cancels any pending playlist advance, so the track plays once and the playlist does
		/// not move on.
		/// </summary>
		public  void playMp3Once (string name, float volume, int channel)
		{
			if (!Program.mySettings.BattleSFX)
				return;
            AudioClip myClip = null;
            name = name.Replace(".mp3", string.Empty);
            myClip = AssetLoader.instance.fetchAudio(AssetPaths.Music, name);
            source.SourceMusic.clip = myClip;
            source.PlayMp3Once();
        }

        public void playMp3(string name, float volume, int channel)
        {
            AudioClip myClip = null;
            name = name.Replace(".mp3", string.Empty);
            // A channel other than the three constants matches no case, so nothing plays.
            switch (channel)
            {
                case MP3_MUSIC:
                    myClip = AssetLoader.instance.fetchAudio(AssetPaths.Music, name);
                    source.SourceMusic.clip = myClip;
                    // Starts playback and schedules the next playlist track to begin 5 seconds
                    // after this clip ends.
                    source.StartPlayListBehaviour();
                    break;
                case MP3_ENVIRONMENT:
                    // With the Environmentals setting off, no clip is loaded or played, but the
                    // current environmental volume is still logged.
                    if(Program.mySettings.Environmentals)
                    {
                        myClip = AssetLoader.instance.fetchAudio(AssetPaths.SFX, name);
                        source.SourceEnvironmental.clip = myClip;
                        source.SourceEnvironmental.Play();
                    }
                    UniversalDebugLog.Log("PLAY CLIP " + source.SourceEnvironmental.volume);
                    break;
                case MP3_SFX:
                    myClip = AssetLoader.instance.fetchAudio(AssetPaths.SFX, name);
                    source.SourceSoundEffects.clip = myClip;
                    source.SourceSoundEffects.Play();
                    break;
            }
        }

        /// <summary>
        /// Loads the clip from the Music folder only, then checks the environmental, music and
        /// effect sources in turn for that same clip reference while it is playing.
        /// </summary>
        public bool isSoundPlaying(string name)
        {
            AudioClip myClip = AssetLoader.instance.fetchAudio(AssetPaths.Music, name);
            if (source.SourceEnvironmental.clip == myClip && source.SourceEnvironmental.isPlaying)
                return true;
            if (source.SourceMusic.clip == myClip && source.SourceMusic.isPlaying)
                return true;
            if (source.SourceSoundEffects.clip == myClip && source.SourceSoundEffects.isPlaying)
                return true;
            return false;
        }

        public void PassPlaylist(PlayList playlist)
        {
            playListStore = playlist;
        }

        /// <summary>
        /// Called by AudioBehaviourScript.StartNextTrack. It needs PassPlaylist to have stored a
        /// playlist first.
        /// </summary>
        public void NextTrack()
        {
            playListStore.advance();
        }

        /// <summary>
        /// Each call gets its own temporary AudioSource, so several interface sounds can overlap.
        /// For example, a tag volume of 0.2 and an SFXVolume setting of 50 give 0.2 × 0.5 = 0.1.
        /// Results are clamped to the range 0.1 to 1.0, so a quiet sound never drops below 0.1.
        /// </summary>
        public void playInterfaceSound(string tag)
        {
            string filename = getFilenameFromTag(tag);
            filename = filename.Replace(".mp3", string.Empty);
            AudioClip myClip = AssetLoader.instance.fetchAudio(AssetPaths.SFX, filename);
            source.SourceSoundEffects.clip = myClip;
            float volume = Mathf.Clamp((((float)getVolumeFromTag(tag)) * ((float)Program.mySettings.SFXVolume / (float)100)), 0.1f, 1.0f);
            source.AddSourceAndPlayOnTheFly(myClip, volume);
        }

		/// <summary>
		/// Whatever the tag is, this stops the shared effect source and destroys every temporary
		/// on-the-fly source.
		/// </summary>
		public void Stop (string tag) 
		{
			string filename = getFilenameFromTag(tag);
            if(source.SourceSoundEffects.isPlaying)
            {
                source.SourceSoundEffects.Stop();
            }
            source.StopAllOnTheFlySounds();
		}

        /// <summary>
        /// Holds per-sound playback data. loadAudio clears the dictionary that stores these
        /// records.
        /// </summary>
        private class SFX_DATA
        {
            public int countPlaying = 0;
            public int soundType = -1;
            public float defaultVolume = 1.0f;
            public string currentPlayingTag = string.Empty;
        };
        private class AUDIO_VolumeGroup
        {
            public string tag = string.Empty;
            public float volume = 1.0f;
        };

        /// <summary>
        /// An entry from the "--soundtags" section: a named sound with its own file, an optional
        /// volume group and a volume factor.
        /// </summary>
        private class AUDIO_SoundTags
        {
            public string tag = string.Empty;
            public string filename = string.Empty;
            public string volumegroup = string.Empty;
            public float volume = 1.0f;
        };

        /// <summary>
        /// An entry from the "--sounds" section. It has either a filename (.wav or .mp3) or a
        /// soundtag that points to an AUDIO_SoundTags entry, and never both.
        /// </summary>
        private class AUDIO_Sound
        {
            public string tag = string.Empty;
            public string filename = string.Empty;
            public string soundtag = string.Empty;
            public string volumegroup = string.Empty;
            public float volume = 1.0f;
        };

        /// <summary>
        /// Multiplies the sound's own volume by its sound tag's volume and that tag's group volume,
        /// or by the sound's own group volume when it has no sound tag. It clamps the product to
        /// 0..1, then scales it by the live volume of the matching AudioSource. For example, with a
        /// sound at 0.5, a tag at 0.8 and a group at 0.5, the product is 0.2. With the effects
        /// source at 0.5, the result is 0.1.
        /// </summary>
        public float getVolumeFromTag(string tag)
        {
            float volume = 1.0f;

            try
            {
                // An unknown tag throws KeyNotFoundException here. The catch below then leaves the
                // factor at 1.0, so the result is simply the source volume.
                AUDIO_Sound s = soundsDictionary[tag.ToLowerInvariant()];
                volume *= s.volume;
                if (s.soundtag.Length != 0)
                {
                    if (soundTagsDictionary.ContainsKey(s.soundtag))
                    {
                        AUDIO_SoundTags st = soundTagsDictionary[s.soundtag];
                        if (st != null)
                        {
                            volume *= st.volume;
                            if (st.volumegroup.Length > 0)
                            {
                                if (volumeGroupsDictionary.ContainsKey(st.volumegroup))
                                {
                                    AUDIO_VolumeGroup vg = volumeGroupsDictionary[st.volumegroup];
                                    volume *= vg.volume;
                                }
                            }
                        }
                    }
                }
                else if (s.volumegroup.Length > 0)
                {
                    if (volumeGroupsDictionary.ContainsKey(s.volumegroup))
                    {
                        AUDIO_VolumeGroup vg = volumeGroupsDictionary[s.volumegroup];
                        volume *= vg.volume;
                    }
                }
            }
            catch (Exception)
            {

            }
            if (volume > 1.0f)
            {
                volume = 1.0f;
            }
            else
            {
                if (volume < 0.0f)
                    volume = 0.0f;
            }

            // These three special tags choose the source whose volume is applied. Only
            // "volumeonly_environment" uses the environmental source; every other tag uses the
            // effects source.
            if (tag.ToLowerInvariant() == "volumeonly_rank" || tag.ToLowerInvariant() == "volumeonly_battle")
            {
                AudioSource source = this.source.SourceSoundEffects;
                volume *= source.volume;
            }
            else if (tag.ToLowerInvariant() == "volumeonly_environment")
            {
                AudioSource source = this.source.SourceEnvironmental;
                volume *= source.volume;
            }
            else
            {
                AudioSource source = this.source.SourceSoundEffects;
                volume *= source.volume;
            }

            return volume;
        }

		/// <summary>
		/// Reads the AudioSource volume directly, so it returns the same value as getMP3Volume.
		/// </summary>
		public float getCurrentMP3Volume (int channel)
		{
            AudioSource source = this.GetSource(channel);
            return source.volume;
		}

		public float getMP3Volume (int channel)
		{
            AudioSource source = this.GetSource(channel);
            return source.volume;            
		}
		
		 /// <summary>
		 /// Sets the channel's AudioSource volume with no range check. getVolumeFromTag later
		 /// multiplies by this value.
		 /// </summary>
		 public void setMP3MasterVolume (float masterVolume, int channel)
		{
            AudioSource source = this.GetSource(channel);
            source.volume = masterVolume;
        }

		
		//Sets SFX master volume
		public void setSFXMasterVolume (float masterVolume)
		{            
            // Later delayed effects copy this volume, and getVolumeFromTag scales by it for most
            // tags.
            source.SourceSoundEffects.volume = masterVolume;
		}

        public void setEnvironmentalMasterVolume(float masterVolume)
        {            
            source.SourceEnvironmental.volume = masterVolume;
            UniversalDebugLog.Log("SET VOLUME " + source.SourceEnvironmental.volume);
        }

		public string DEV_PATH {
			get 
			{
				
				return " dev path doesn't exist";
			}
		}

        /// <summary>
        /// Turns a channel constant into one of the behaviour's fixed sources and returns null for
        /// any other value.
        /// </summary>
        private AudioSource GetSource(int channel)
        {
            switch (channel)
            {
                case MP3_MUSIC:
                    return source.SourceMusic;
                case MP3_ENVIRONMENT:
                    return source.SourceEnvironmental;
                case MP3_SFX:
                    return source.SourceSoundEffects;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Clearing all dictionaries first means each call rebuilds the tables from the resource
        /// instead of merging into the old ones.
        /// </summary>
        public void loadAudio()
        {
            volumeGroupsDictionary.Clear();
            soundTagsDictionary.Clear();
            soundsDictionary.Clear();
            soundDataDictionary.Clear();
            char[] splitChars = new char[] { ' ', '\t' };
            string lineRead = string.Empty;
            // Starts at 0, so any data lines before the first section marker are read as volume
            // groups.
            int section = 0;
            StreamReader soundConfigFile = null;
            TextAsset buildAsset = Resources.Load("SFX/audio") as TextAsset;
            MemoryStream memBuild = new MemoryStream(buildAsset.bytes);
            try
            {
                if (soundConfigFile == null)
                {
                    soundConfigFile = new StreamReader(memBuild);
                }
                if (soundConfigFile == null)
                {
                    return;
                }
                while (!soundConfigFile.EndOfStream)
                {
                    lineRead = soundConfigFile.ReadLine().ToLowerInvariant();
                    // A "##" anywhere in a line makes the whole line a comment, even when it
                    // follows data.
                    if (lineRead.Contains("##"))
                    {
                        continue;
                    }
                    // Section markers are matched by substring, so any line that contains
                    // "--sounds" switches to section 2.
                    if (lineRead.Contains("--volumegroups"))
                    {
                        section = 0;
                    }
                    else if (lineRead.Contains("--soundtags"))
                    {
                        section = 1;
                    }
                    else if (lineRead.Contains("--sounds"))
                    {
                        section = 2;
                    }
                    else
                    {
                        string[] splitRead = lineRead.Split(splitChars);
                        List<string> lineSplit = new List<string>();
                        foreach (string s in splitRead)
                        {
                            int iResult = 0;
                            // Splitting on both spaces and tabs leaves empty tokens between
                            // repeated separators, and this filter drops them. A one-character
                            // token is kept only if it is a digit, so a single-digit volume such
                            // as "5" survives but a stray letter does not.
                            if (s.Length > 1 || (s.Length == 1 && int.TryParse(s, out iResult)))
                            {
                                lineSplit.Add(s);
                            }
                        }
                        switch (section)
                        {
                            case 0:
                                // Example line "music 80" makes group "music" with volume 0.8. A
                                // line with any other token count is skipped.
                                if (lineSplit.Count == 2)
                                {
                                    AUDIO_VolumeGroup vg = new AUDIO_VolumeGroup();
                                    vg.tag = lineSplit[0].ToLowerInvariant();
                                    // Volumes are written as whole percentages. A non-numeric
                                    // value throws, the catch below ends parsing, and only the
                                    // entries read before that point stay loaded.
                                    vg.volume = Convert.ToInt32(lineSplit[1]) / 100.0f;
                                    // Assigning by index lets a later line with the same tag
                                    // replace the earlier one instead of throwing.
                                    volumeGroupsDictionary[vg.tag] = vg;
                                }
                                break;
                            case 1:
                                // Format: tag, filename, then an optional group and an optional
                                // percentage volume. The volume can only be given when a group is
                                // given too.
                                if (lineSplit.Count >= 2 && lineSplit.Count <= 4)
                                {
                                    AUDIO_SoundTags st = new AUDIO_SoundTags();
                                    st.tag = lineSplit[0].ToLowerInvariant();
                                    st.filename = lineSplit[1].ToLowerInvariant();
                                    if (lineSplit.Count >= 3)
                                    {
                                        st.volumegroup = lineSplit[2].ToLowerInvariant();
                                        if (lineSplit.Count >= 4)
                                        {
                                            st.volume = Convert.ToInt32(lineSplit[3]) / 100.0f;
                                        }
                                    }
                                    soundTagsDictionary[st.tag] = st;
                                }
                                break;
                            case 2:
                                if (lineSplit.Count >= 2 && lineSplit.Count <= 4)
                                {
                                    AUDIO_Sound s = new AUDIO_Sound();
                                    s.tag = lineSplit[0].ToLowerInvariant();
                                    string tempData = lineSplit[1].ToLowerInvariant();
                                    // Only a .wav or .mp3 extension marks the second token as a
                                    // file. Any other value is stored as a sound tag, and then an
                                    // optional third token is read as the volume.
                                    if (tempData.Contains(".wav") || tempData.Contains(".mp3"))
                                    {
                                        s.filename = tempData;
                                        if (lineSplit.Count >= 3)
                                        {
                                            s.volumegroup = lineSplit[2].ToLowerInvariant();
                                            if (lineSplit.Count >= 4)
                                            {
                                                s.volume = Convert.ToInt32(lineSplit[3]) / 100.0f;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        s.soundtag = tempData;
                                        // Exactly three tokens are needed for a volume here. A
                                        // fourth token makes the line still load, but its volume
                                        // stays 1.0.
                                        if (lineSplit.Count == 3)
                                        {
                                            s.volume = Convert.ToInt32(lineSplit[2]) / 100.0f;
                                        }
                                    }
                                    soundsDictionary[s.tag] = s;
                                }
                                break;
                        }
                    }
                }
                memBuild.Close();
                soundConfigFile.Close();
            }
            catch (Exception)
            {
                // Closes both streams on failure and ignores any error from closing. The rest of
                // the file is then skipped.
                try
                {
                    if (memBuild != null)
                    {
                        memBuild.Close();
                    }
                    if (soundConfigFile != null)
                    {
                        soundConfigFile.Close();
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// A sound's own filename wins. Otherwise its soundtag's filename is used. An unknown tag,
        /// or a soundtag with no entry, gives an empty string. The returned name keeps its
        /// extension, which callers remove.
        /// </summary>
        public string getFilenameFromTag(string tag)
        {
            try
            {
                if (soundsDictionary.ContainsKey(tag.ToLowerInvariant()))
                {
                    AUDIO_Sound s = soundsDictionary[tag.ToLowerInvariant()];
                    if (s.filename.Length != 0)
                    {
                        return s.filename;
                    }
                    else if (soundTagsDictionary.ContainsKey(s.soundtag))
                    {
                        AUDIO_SoundTags st = soundTagsDictionary[s.soundtag];
                        if (st != null)
                        {
                            return st.filename;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
            return string.Empty;
        }
};

/// <summary>
/// Holds the AudioListener and all AudioSources for Audio, runs the timed playlist and
/// delayed-effect callbacks, and cleans up temporary sources every frame.
/// </summary>
internal class AudioBehaviourScript : MonoBehaviour
{
    private AudioSource sourceMusic;
    private AudioSource sourceEnvironmental;
    private AudioSource sourceSoundEffects;
    private AudioSource sourceDelayedSoundEffects;
    private AudioSource[] sources;
    private Audio audioController;
    /// <summary>
    /// Extra sources made by AddSourceAndPlayOnTheFly. They are destroyed once they stop playing or
    /// when StopAllOnTheFlySounds runs.
    /// </summary>
    private List<AudioSource> temporaryAudioSourceList = new List<AudioSource>();
    public AudioBehaviourScript()
        : base()
    {

    }

    public void SetAudioController(Audio controller)
    {
        audioController = controller;
    }

    /// <summary>
    /// GetComponents returns the sources in the order they were added, so indexes 0–3 map to music,
    /// environmental, effects and delayed effects. Any code that adds an AudioSource to this object
    /// before Awake would shift that mapping.
    /// </summary>
    void Awake()
    {
        this.transform.gameObject.AddComponent<AudioListener>();
        this.transform.gameObject.AddComponent<AudioSource>();
        this.transform.gameObject.AddComponent<AudioSource>();
        this.transform.gameObject.AddComponent<AudioSource>();
        this.transform.gameObject.AddComponent<AudioSource>();
        this.sources = this.transform.GetComponents<AudioSource>();
        this.sourceMusic = sources[0];
        this.sourceEnvironmental = sources[1];
        this.sourceSoundEffects = sources[2];
        this.sourceDelayedSoundEffects = sources[3];
        this.sourceMusic.playOnAwake = false;
        this.sourceEnvironmental.playOnAwake = false;
        this.sourceSoundEffects.playOnAwake = false;
        this.sourceDelayedSoundEffects.playOnAwake = false;
    }

    /// <summary>
    /// Cancels any timer still pending from an earlier track before it schedules a new one. Without
    /// that, an old timer could advance the playlist partway through the new track. With a null
    /// clip, nothing is scheduled.
    /// </summary>
    public void StartPlayListBehaviour()
    {
        this.sourceMusic.Play();
        this.CancelInvoke("StartNextTrack");
        
        if (sourceMusic.clip != null)
            this.Invoke("StartNextTrack", sourceMusic.clip.length + 5.0f);
    }

    public void PlayMp3Once()
    {
        this.CancelInvoke("StartNextTrack");
        this.sourceMusic.Play();
    }

    /// <summary>
    /// When the Music setting is off, the timer fires but the playlist is not advanced, and no
    /// further timer is scheduled.
    /// </summary>
    private void StartNextTrack()
    {
        if (Program.mySettings.Music)
        {
            this.audioController.NextTrack();
        }
    }

    /// <summary>
    /// Converts milliseconds to seconds, for example 1500 becomes 1.5 s. The effect volume is
    /// copied when the sound is scheduled, not when it plays.
    /// </summary>
    public void PlayDelayedSoundEffect(float delay)
    {
        float time = delay / 1000.0f;
        this.sourceDelayedSoundEffects.volume = this.sourceSoundEffects.volume;
        // Only the clip assigned before this call is played later. A second call before the first
        // one fires replaces the clip on the shared delayed source.
        this.Invoke("PlayDelayedSound", time);
    }

    private void PlayDelayedSound()
    {
        this.sourceDelayedSoundEffects.Play();
    }

    public void AddSourceAndPlayOnTheFly(AudioClip clip, float volume)
    {
        AudioSource newSource = this.transform.gameObject.AddComponent<AudioSource>();
        newSource.clip = clip;
        newSource.volume = volume;
        newSource.Play();
        temporaryAudioSourceList.Add(newSource);
    }

    /// <summary>
    /// Walks the list backwards so removing entries does not shift the ones still to visit. The
    /// flag keeps Update from walking the list during the removal.
    /// </summary>
    public void StopAllOnTheFlySounds()
    {
        pauseIteration = true;
        for (int i = temporaryAudioSourceList.Count - 1; i >= 0; --i)
        {
            AudioSource source = temporaryAudioSourceList[i];
            temporaryAudioSourceList.Remove(temporaryAudioSourceList[i]);
            UnityEngine.Object.Destroy(source);
        }
        pauseIteration = false;
    }

    private bool pauseIteration = false;
    /// <summary>
    /// Each frame, removes and destroys temporary sources that have finished playing. Sources that
    /// are still playing stay in the list.
    /// </summary>
    public void Update()
    {
        if (!pauseIteration)
        {
            for (int i = 0; i < temporaryAudioSourceList.Count; ++i)
            {
                if (temporaryAudioSourceList[i] != null)
                {
                    if (!temporaryAudioSourceList[i].isPlaying)
                    {
                        AudioSource source = temporaryAudioSourceList[i];
                        temporaryAudioSourceList.Remove(temporaryAudioSourceList[i]);
                        UnityEngine.Object.Destroy(source);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These read-only accessors expose the four fixed sources that Awake set up. Audio sets their
    /// clips and volumes through them.
    /// </summary>
    public AudioSource SourceMusic
    {
        get { return this.sourceMusic; }
    }
    public AudioSource SourceEnvironmental
    {
        get { return this.sourceEnvironmental; }
    }
    public AudioSource SourceSoundEffects
    {
        get { return this.sourceSoundEffects; }
    }
    public AudioSource SourceDelayedSoundEffects
    {
        get { return this.sourceDelayedSoundEffects; }
    }
}
