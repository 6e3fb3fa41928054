/*
 * Plays one-shot sounds and music through AudioSource components added to one parent object, and
 * tracks the sources it has started in two lists: streams for sounds and musics for music. The
 * pause, mute, volume and release calls walk these lists. InitStreams must run first, because it
 * records the parent that CreateSrc adds components to and fills the pool that GetSrc hands out.
 * That pool grows when every source is busy. Timed playback uses DOTween sequences kept in
 * _tweens, so ReleaseStreams can cancel callbacks that have not fired yet.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;


public static class AudioController
{

    private static AudioClip clip;
    private static AudioSource MusicSrc;
    private static GameObject SrcParrent;
    /// <summary>
    /// Sources started through PlayStream; only these are reached by EnableSounds, SetSoundsVolume,
    /// PauseStreams and Release.
    /// </summary>
    private static List<AudioSource> streams = new List<AudioSource>();
	private static List<AudioSource> musics = new List<AudioSource>();
    /// <summary>
    /// Set by DoNotReleaseMusic and cleared by the next Release, so it spares the music list for
    /// one Release only.
    /// </summary>
    private static bool leave_music = false;
    /// <summary>
    /// Pool that GetSrc draws from; distinct from streams, which holds only sources that have
    /// actually been played.
    /// </summary>
    private static List<AudioSource> Src = new List<AudioSource>();
	/// <summary>
	/// Default pool size, replaced in InitStreams by the "StreamsCount" player preference when one
	/// is stored.
	/// </summary>
	private static int streams_count = 5;
	private static List<Sequence> _tweens = new List<Sequence>();
	private const string PAUSE = "||";

    public static AudioSource GetMusicSrc()
    {
        if(MusicSrc==null){
			MusicSrc = CreateSrc ();
        }
        return MusicSrc;
    }
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <returns>The length of the composite sound.</returns>
	/// <param name="snd_name">Snd name.</param>
	/// <param name="interval">Interval.</param>
	public static float PlaySound(string[] snd_name, float interval = 0){
		AudioClip[] clips = new AudioClip[snd_name.Length];
		Sequence seq = DOTween.Sequence ();
		_tweens.Add (seq);
		// Running start time of the next clip in seconds. Example: ["a" (1 s), "||0.5", "b" (2 s)]
		// with interval 0.2 schedules a at 0 and moves to 1.2. The gap brings it to 1.7, where b
		// is scheduled, and it ends at 3.9, so 3.7 is returned.
		float delay = 0;
		// A killed sequence does not run this, so ReleaseStreams clears the list itself.
		seq.OnComplete (delegate() {
			_tweens.Remove(seq);
		});
		// Every entry needs at least two characters, since Substring(0, 2) throws on shorter
		// strings. For a gap entry, the rest is parsed as seconds, and an unparsable rest adds 0.
		for (int i = 0; i < snd_name.Length; i++) {
			//Allow for silent gaps
			if (snd_name [i].Substring (0, 2).Equals (PAUSE)) {
				float length = 0;
				float.TryParse (snd_name [i].Substring (2), out length);
				delay += length;
			} else {
				clips [i] = LanguageAudio.GetSoundByName (snd_name [i], true);
				// Loop-local copy so each callback captures its own clip rather than the last one
				// assigned; it also shadows the static clip field.
				AudioClip clip = clips [i];
				seq.InsertCallback (delay, delegate() {
					if (clip != null)
						PlayStream (GetSrc(), clip);
				});
				// A missing clip still gets a callback that does nothing, but the delay is not
				// advanced, so the next clip starts at the same time.
				if (clips [i] == null)
					Debug.Log ("Sound " + snd_name [i] + " is null");
				else
					delay += clips [i].length + interval;
			}
		}

		// Drops the interval added after the last clip; the clamp keeps a list of only missing
		// clips at 0.
		return Mathf.Clamp (delay - interval, 0, float.MaxValue);

	}

	public static float PlayMusic(string music, AudioSource Src=null){
		float length = 0;
		AudioSource play_src = (Src == null) ? MusicSrc : Src;

		if (play_src == null) {
			play_src = GetMusicSrc ();
		}

		AudioClip clip = LanguageAudio.GetSoundByName(music, true);

		// Starts the clip when the source holds another clip or has stopped; if the same clip is
		// already playing it is left alone and 0 is returned.
		if (play_src.clip == null || !play_src.clip.Equals (clip) ) {
			length = clip.length;
			PlayMusic (play_src, clip);
		} else if ( play_src.clip.Equals (clip) && !play_src.isPlaying) {
			length = clip.length;
			PlayMusic (play_src, clip);
		}
		return length;
	}

    public static float PlaySound(string snd_name)
    {
        float length = 0;
        // An empty name logs and returns 0 without touching any source.
        if (snd_name != String.Empty)
        {
            clip = LanguageAudio.GetSoundByName(snd_name, true);
            if (clip != null)
            {
                length = clip.length;
                PlayStream(GetSrc(), clip);
            }
            else
            {
                Debug.LogWarning("AudioClip null " + snd_name);
            }
        }
        else
            Debug.Log("Utils.Play sound called with null argument");
        return length;
    }

	/// <summary>
	/// Creates the pool of AudioSources on src_parrent
	/// </summary>
	/// <param name="src_parrent">Src parrent. - GameObject at which to add AudioSourse</param>
	public static void InitStreams(GameObject src_parrent)
    {
        SrcParrent = src_parrent;
        if (SrcParrent == null)
        {
            Debug.Log("AudioSourcePool not found");
            return;
        }
        streams_count = PlayerPrefs.GetInt("StreamsCount", streams_count); 
        // Each call appends streams_count more sources; the pool is not cleared here.
        for (int i = 0; i < streams_count; i++)
        {
            Src.Add(CreateSrc());
        }
        
    }

    /// <summary>
    /// Gets the src.
    /// </summary>
    /// <returns>The src.</returns>
    static AudioSource GetSrc()
    {
        AudioSource free_src=null;
        // The first source that is not playing wins; a paused source also reports not playing, so
        // it can be handed out and restarted.
        for (int i = 0; i < Src.Count;i++ )
        {
            if (!Src[i].isPlaying)
            {
                free_src = Src[i];
                break;
            }
        }
        // When all sources are busy the pool grows by one and keeps that source.
        if (free_src == null)
        {
            free_src = CreateSrc();
            Src.Add(free_src);
        }
        return free_src;
    }
	/// <summary>
	/// Creates the SRC.
	/// </summary>
	/// <returns>The SRC.</returns>
    static AudioSource CreateSrc()
    {
		// Needs SrcParrent set by InitStreams; every call adds another component to that same
		// object.
		return SrcParrent.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Stops all playing streams
    /// </summary>
    static void StopStreams()
    {
        for (int i = 0; i < Src.Count; i++)
        {
            Src[i].Stop();
        }
    }


    public static void ReleaseStreams()
    {
        StopStreams();
		// Killing cancels pending callback steps, so queued clips from PlaySound and the clip swap
		// in CrossFadeMusic never fire.
		for (int i = 0; i < _tweens.Count; i++) {
			_tweens[i].Kill ();
		}
		_tweens.Clear ();
    }

	public static void CrossFadeMusic(string music, float fade = 0.5f, AudioSource Src = null){
		AudioSource fade_src = (Src == null) ? MusicSrc : Src;
		AudioClip clip = LanguageAudio.GetSoundByName (music, true);
		Sequence fader = DOTween.Sequence ();
		_tweens.Add (fader);
		if (fade_src == null) {
			fade_src = GetMusicSrc ();
		}
		// Volume is captured before fading out and restored after the swap, so the whole fade
		// takes twice fade. Unlike PlayMusic, this applies no GameSettings mute or volume and does
		// not add the source to musics.
		float volume = fade_src.volume;
		fader.Append(fade_src.DOFade (0f, fade));
		fader.AppendCallback( delegate() {
			fade_src.clip = clip;
            fade_src.Play ();
		});
		fader.Append(fade_src.DOFade (volume, fade));
		fader.AppendCallback (delegate() {
			_tweens.Remove(fader);
		});

	}

    public static void DoNotReleaseMusic()
    {
        leave_music = true;
    }
    public static void Release()
    {
        // Released sources stay attached to the parent and are registered again when next played.
        ReleaseStreams();
        ReleaseSources(streams);

        if (!leave_music)
        {
			ReleaseSources(musics);
        }

        leave_music = false;
    }

    private static void ReleaseSources(List<AudioSource> sources)
    {
        foreach (AudioSource source in sources)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
        // After clearing, volume, mute and pause calls no longer reach these sources until they
        // are played again.
        sources.Clear();
    }

    public static void EnableSounds(bool enable)
    {
        // Pool sources never played are not in the list; they pick up the setting when PlayStream
        // starts them.
        EnableSources(streams, enable);
    }
    public static void EnableMusic(bool enable)
    {
        EnableSources(musics, enable);
    }

    public static void SetSoundsVolume(float volume)
    {
        SetVolume(streams, volume);
    }
    public static void SetMusicVolume(float volume)
    {
        SetVolume(musics, volume);
    }

    /// <summary>
    /// Unpausing resumes a paused source only when its category is enabled; otherwise it stays paused.
    /// </summary>
    private static void PauseSources(List<AudioSource> sources, bool pause, bool enabled)
    {
        foreach (AudioSource source in sources)
        {
            if (pause)
                source.Pause();
            else
                if (enabled)
                    source.UnPause();
        }
    }
    public static void PauseStreams(bool pause)
    {
        PauseSources(streams, pause, GameSettings.IsSoundsEnabled());
    }
    public static void PauseMusics(bool pause)
    {
        PauseSources(musics, pause, GameSettings.IsMusicEnabled());
    }
    public static void Pause(bool pause)
    {
        PauseStreams(pause);
        PauseMusics(pause);
    }


    private static void SetVolume(List<AudioSource> sources, float volume)
    {
        foreach (AudioSource source in sources)
        {
            source.volume = volume;
        }
    }

    private static void EnableSources(List<AudioSource> sources, bool param)
    {
        foreach (AudioSource source in sources)
        {
            source.mute = !param;
        }
    }

    private static void AddStream(AudioSource stream)
    {
        // Duplicates are skipped, so a pooled source replayed many times appears once.
        if (!ExistsStream(stream))
            streams.Add(stream);
    }
    private static bool ExistsStream(AudioSource stream)
    {
        return streams.Contains(stream);
    }
    private static void RemoveStream(AudioSource stream)
    {
        if (ExistsStream(stream))
            streams.Remove(stream);
    }
    public static void PauseStream(AudioSource stream)
    {
        stream.Pause();
    }
    public static void StopStream(AudioSource stream)
    {
        stream.Stop();
        // After removal, later pause, mute and volume calls skip this source.
        RemoveStream(stream);
    }

    private static void AddMusic(AudioSource music)
    {
        if (!ExistsMusic(music))
            musics.Add(music);
    }
    private static bool ExistsMusic(AudioSource music)
    {
        return musics.Contains(music);
    }
    private static void RemoveMusic(AudioSource music)
    {
        if (ExistsMusic(music))
            musics.Remove(music);
    }
    public static void PauseMusic(AudioSource music)
    {
        music.Pause();
    }
    public static void StopMusic(AudioSource music)
    {
        music.Stop();
        RemoveMusic(music);
    }


    public static void PlayStream(AudioSource stream, AudioClip clip = null, bool loop = false)
    {
        // A null clip replays whatever clip the source already holds.
        if (clip != null)
        {
            stream.clip = clip;
        }
        stream.loop = loop;
        // Settings are applied at every start, so a reused pooled source follows the current sound
        // settings.
        stream.mute = !GameSettings.IsSoundsEnabled();
        stream.volume = GameSettings.GetSoundsVol();
        stream.Play();
        AddStream(stream);
    }
    public static void PlayMusic(AudioSource music, AudioClip clip = null, bool loop = true)
    {
        if (clip != null)
        {
            music.clip = clip;
        }
        music.mute = !GameSettings.IsMusicEnabled();
        music.volume = GameSettings.GetMusicVol();
        music.loop = loop;
        music.Play();
        AddMusic(music);
    }




    #region static methods

    public static void PlaySound(AudioClip clip, Vector3 point = default(Vector3))
    {
        if (GameSettings.IsSoundsEnabled())
        {
            // The point argument is overwritten with the main camera's position. Nothing plays
            // when sounds are disabled, and since no source is registered, pause, mute and release
            // calls do not reach this clip.
            point = Camera.main.transform.position;
            AudioSource.PlayClipAtPoint(clip, point, GameSettings.GetSoundsVol());
        }
    }
    #endregion
    
}
