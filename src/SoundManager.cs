using UnityEngine;

using PathologicalGames;

/// <summary>
/// Pooled effect instances come from the SpawnPool; music plays on its own AudioSource so it can
/// loop and be muted separately.
/// </summary>
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(SpawnPool))]
public class SoundManager : MonoSingleton<SoundManager>
{
    [Header("References:")]
    public AudioSource soundTrackAudioSource;   // Reference to the AudioSource that plays the background music

    public GameObject soundFXSpawn; // Prefab that gets spawned whenever a sound is played
    public SpawnPool soundFXSpawnPool;  // Object Pool for File Spawn (http://forum.unity3d.com/threads/poolmanager-pooling-for-efficiency-projectiles-and-particles-sample-project.204684/)

    public bool allSoundMuted;      // Does the player want to mute all sound effects and background music?
    public bool musicMuted;         // Does the player want to mute the background music?
    public bool soundEffectsMuted;  // Does the player want to mute all sound effects?
    
    public bool EditorMuted;


    [Header("Sounds:")]
    public AudioClip MapIntroSound;
    public AudioClip ScrollOpenSound;
    public AudioClip ScrollCloseSound;

    [Header("Settings:")]
    public float FadeInTime = 1f;
    public float FadeOutTime = 1f;

    [Range(0, 1f)]
    public float soundTrackVolume = 0.5f;          // Default volume of soundtrack is at half

    [Range(0, 1f)]
    public float soundFXVolume = 0.75f;            // Default volume of sound effects



    /// <summary>
    /// Turns the pool object on and gives the music source top priority (0) so effects never steal
    /// its voice.
    /// </summary>
    public virtual void Start()
    {
        soundFXSpawnPool.gameObject.SetActive(true);
        soundTrackAudioSource.priority = 0;


        // The editor-only mute sets the flag and then runs the music check so any playing track
        // stops at once.
        if (UnityEngine.Application.isEditor && EditorMuted)
        {
            allSoundMuted = true;
            CheckForMuted(true);
        }

    }

    //-----------------------------------------------
    // UTILITIES
    //-----------------------------------------------
    public void PlaySoundTrack(AudioClip clip, float forcedVolume = 0f)
    {
        // Meaning theres no reference to background music audio source...DO NOTHING!
        if (soundTrackAudioSource == null)
            return;

        // CheckForMuted(true) has side effects: it stops music when muted and resumes the current
        // clip otherwise.
        if (clip != null && CheckForMuted(true) == false)
        {
            // Restarting is skipped when the same clip is already playing, so repeated calls do
            // not reset the track; clips are matched by name only.
            if (soundTrackAudioSource.isPlaying == false || clip.name != soundTrackAudioSource.clip.name)
            {
                // Configure Background music
                soundTrackAudioSource.loop = true;
                // A forcedVolume of 0 or less means "use the default", so a forced silent volume
                // cannot be asked for here.
                soundTrackAudioSource.volume = (forcedVolume > 0) ? forcedVolume : soundTrackVolume;
                soundTrackAudioSource.clip = clip;
                soundTrackAudioSource.Play();
            }
        }
    }

    public void StopSoundTrack()
    {
        soundTrackAudioSource.Stop();
    }

    /// <summary>
    /// Returns the pooled AudioSource, or null when the clip is null or effects are muted; callers
    /// must keep the handle of a looping sound to stop it later.
    /// </summary>
    public AudioSource PlaySound(AudioClip clip, float forcedVolume = 0f, float pitch = 1.0f, float pan = 0f, bool loop = false, bool fadeIn = false, bool autoPlay = true)
    {
        AudioSource soundFX = null;

        if (clip != null && CheckForMuted(false) == false)
        {
            // Grab audio source from object pool
            soundFX = soundFXSpawnPool.Spawn(soundFXSpawn, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();

            // Make sure the audio source from object pool is valid
            if (soundFX != null)
            {
                // Stop sound if its playing (should usually be the case due to object pooling)
                soundFX.Stop();

                // Assign items from argument to audio source
                soundFX.clip = clip;
                // Zero spatial blend makes the sound fully 2D, so the spawn position at the origin
                // has no effect.
                soundFX.spatialBlend = 0;
                soundFX.panStereo = pan;
                soundFX.pitch = pitch;
                soundFX.loop = loop;

                // Assign volume
                if (!fadeIn)
                    soundFX.volume = (forcedVolume > 0) ? forcedVolume : soundFXVolume;

                else
                    soundFX.volume = 0f;

                // If sound does not have to loop, pre-despawn this spawned instance
                if (!loop)
                {
                    // One-shot sounds are queued for despawn once played through: clip.length
                    // seconds at pitch 1, longer at a lower pitch.
                    if (autoPlay)
                    {
                        soundFX.PlayOneShot(clip);
                        soundFXSpawnPool.Despawn(soundFX.gameObject.transform, clip.length / Mathf.Abs(pitch));
                    }
                }

                else
                {
                    // Looping sounds are never despawned here; DeSpawnLoopSound must be called or
                    // they keep playing.
                    if (autoPlay)
                        soundFX.Play();
                }

                // With fadeIn the volume starts at 0 and tweens up to the forced or default volume
                // over FadeInTime.
                if (fadeIn)
                    FadeInSound(soundFX, forcedVolume);
            }

        }

        // Return spawned object
        return soundFX;
    }

    /// <summary>
    /// The tween runs on this manager's object, so iTween.Stop on it would cancel every running
    /// fade.
    /// </summary>
    public void FadeInSound(AudioSource soundFX, float forcedVolume = 0f)
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", 0,
            "to", (forcedVolume > 0) ? forcedVolume : soundFXVolume,
            "time", FadeInTime,
            "onupdate", (System.Action<object>)((volume) => {
                soundFX.volume = (float)volume;
            })
        ));
    }

    /// <summary>
    /// When despawnOnComplete is set, iTween calls OnFadeOutSoundDone by name with the source as
    /// its parameter.
    /// </summary>
    public void FadeOutSound(AudioSource soundFX, bool despawnOnComplete = false)
    {
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", soundFX.volume,
            "to", 0,
            "time", FadeOutTime,
            "onupdate", (System.Action<object>)((volume) =>
            {
                soundFX.volume = (float)volume;
            }),
            "oncomplete", (despawnOnComplete) ? "OnFadeOutSoundDone" : string.Empty,
            "oncompleteparams", soundFX
        ));
    }

    /// <summary>
    /// An empty array throws, since Random.Range(0, 0) returns 0 and index 0 is out of range.
    /// </summary>
    public AudioSource PlayRandomSound(AudioClip[] listOfSounds, float forcedVolume = 0f, float pitch = 1.0f, float pan = 0f, bool loop = false, bool fadeIn = false, bool autoPlay = true)
    {
        int randomIndex = UnityEngine.Random.Range(0, listOfSounds.Length);
        return PlaySound(listOfSounds[randomIndex], forcedVolume, pitch, pan, loop, fadeIn, autoPlay);
    }

    public void DeSpawnLoopSound(AudioSource soundFX, bool fadeOut = false)
    {
        if (soundFX)
        {
            if (!fadeOut)
            {
                soundFX.Stop();
                // Despawn errors are swallowed, so stopping an instance that is already despawned
                // does nothing.
                try
                {
                    soundFXSpawnPool.Despawn(soundFX.gameObject.transform);
                }

                catch
                {
                }
            }

            else
            {
                FadeOutSound(soundFX, true);
            }
        }
    }

    /// <summary>
    /// Target of the fade-out's "oncomplete" message; renaming it breaks despawn after fade.
    /// </summary>
    void OnFadeOutSoundDone(AudioSource soundFX)
    {
        DeSpawnLoopSound(soundFX);
    }

    public void StopAllSpawnedSounds()
    {
        // DespawnAll errors are swallowed as well.
        if (soundFXSpawnPool.Count > 0)
        {
            try
            {
                soundFXSpawnPool.DespawnAll();
            }

            catch
            {
            }
        }
    }

    //-----------------------------------------------
    // MUTES SOUND
    //-----------------------------------------------

    // Checks to see if the player wants to mute either sound track or sound effects. 
    // Returns a boolean value that is true if either types of audio are muted
    public bool CheckForMuted(bool checkForMusic)
    {
        // With checkForMusic false, only the effect flags are checked; with true and no music
        // source, false is returned.
        if (checkForMusic && soundTrackAudioSource != null)
        {
            // If all sound (including background music or if music is muted) then STOP MUSIC
            if (allSoundMuted || musicMuted)
            {
                soundTrackAudioSource.Stop();
                return true;
            }

            // Code to resume music
            else
            {
                // Unmuted music resumes here if it was stopped, which PlaySoundTrack relies on for
                // the same clip.
                if (!soundTrackAudioSource.isPlaying)
                    soundTrackAudioSource.Play();
            }
        }

        else if (!checkForMusic)
        {
            // If all sound (including background music or if sound effets are muted) then STOP SOUND EFFECTS
            if (allSoundMuted || soundEffectsMuted)
            {
                // Muting effects stops every pooled instance, not only the one about to be played.
                StopAllSpawnedSounds();
                return true;
            }

        }

        return false;
    }

    // Mutes all audio types
    // ------------------------------
    // USE WITH CAUTION
    // ------------------------------
    public void MuteAll()
    {
        allSoundMuted = true;
        // Mute flags are set and sources muted, but allSoundMuted alone does not mute sources that
        // are already playing.
        ToggleMuteSoundTrack(true);
        ToggleMuteSoundEffects(true);
    }

    // Un-Mutes all audio types
    public void UnMuteAll()
    {
        allSoundMuted = false;
        ToggleMuteSoundTrack(false);
        ToggleMuteSoundEffects(false);
    }

    public void ToggleMuteSoundTrack(bool isMuted)
    {
        musicMuted = isMuted;

        if (soundTrackAudioSource != null)
        {
            soundTrackAudioSource.mute = isMuted;
        }
    }

    public void ToggleMuteSoundEffects(bool isMuted)
    {
        soundEffectsMuted = isMuted;

        // Only active pool items are muted; an instance spawned later is set up by PlaySound,
        // which refuses to play while muted.
        for (int cnt = 0; cnt < soundFXSpawnPool.Count; cnt++)
        {
            if (soundFXSpawnPool[cnt].gameObject.activeSelf)
            {
                AudioSource child = soundFXSpawnPool[cnt].GetComponent<AudioSource>();

                if (child)
                {
                    child.mute = isMuted;
                }
            }
        }
    }
}
