/*
 * Pooled one-shot audio player that wraps the AudioSource it requires. Play sets the clip and
 * mixer group, starts playback and runs a coroutine. The coroutine skips a frame, then checks
 * isPlaying every frame and calls Deactivate once playback has ended, either because the clip
 * finished or because Stop was called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using GarnoNo;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : PoolableObject
{   
    public AudioClip Clip       { get { return source.clip; } set { source.clip = value; } }
    public AudioMixerGroup Group { get { return source.outputAudioMixerGroup; } set { source.outputAudioMixerGroup = value; } }

    public float volume         { get { return source.volume; } set { source.volume = value; } }
    public float pitch          { get { return source.pitch; } set { source.pitch = value; } }

    private AudioSource _source;
    /// <summary>
    /// The AudioSource is fetched on first use and cached.
    /// </summary>
    AudioSource source {  get { if (_source == null) _source = GetComponent<AudioSource>(); return _source; } }


    public void Play(AudioClip clip, AudioMixerGroup group)
    {
        Clip = clip;
        Group = group;
        source.Play();
        StartCoroutine(CleanupRoutine());
    }

    public void Stop()
    {
        source.Stop();
    }

    /// <summary>
    /// A paused source also reports isPlaying as false, which ends this loop as well.
    /// </summary>
    IEnumerator CleanupRoutine()
    {
        yield return null;
        while (source.isPlaying)
        {
            yield return null;
        }
        Deactivate();
    }

    public override void CleanUp()
    {
        
    }

    public override void Init()     //Don't change signature
    {
        
    }

    /// <summary>
    /// Same as setting volume: the value goes straight to the current AudioSource.
    /// </summary>
    public void VolumeControl(float val)
    {
        volume = val;
    }
}
