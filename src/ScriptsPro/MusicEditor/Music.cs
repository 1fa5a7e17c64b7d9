/*
 * Wraps one AudioSource for the editor. SetupMusic loads a bundle's clip and BPM, and play, pause,
 * stop and seek act on the source. The play, pause and stop events let other parts of the editor
 * follow along.
 */
using System;
using UnityEngine;

/// <summary>
/// 에디터의 노래 재생기. 재생 위치와 BPM에 따른 노트 간격을 알려줍니다.
/// </summary>
public class Music : Singleton<Music>
{
    [SerializeField]
    private AudioSource source = null;

    public event Action onPlayMusic;
    public event Action onPauseMusic;
    public event Action onStopMusic;

    private int bpm;

    public bool isSetMusic { get { return source.clip != null; } }
    public bool isPlaying { get { return source.isPlaying; } }
    public double currentSec { get { return source.time; } }
    public int currentSample { get { return source.timeSamples; } }
    public int maxSample { get { return source.clip.samples; } }
    public double maxTime { get { return source.clip.length; } }
    public double currentMilliSec { get { return currentSec * 1000d; } }

    /// <summary>
    /// 노트 한 칸(16분 음표)의 길이(초)
    /// </summary>
    public double notePerSec { get { return 60d / bpm / 4d; } }
    /// <summary>
    /// At 120 BPM a sixteenth note lasts 60/120/4 = 0.125 s, which is 125 ms; a BPM of 0 gives
    /// infinity because the math is done in double.
    /// </summary>
    public double notePerMilliSec { get { return notePerSec * 1000d; } }

    public void SetupMusic(MusicBundle bundle)
    {
        source.Stop();
        source.clip = bundle.audioClip;
        bpm = bundle.info.bpm;
        // Raised after the clip is swapped, so listeners refresh just as they do after a stop.
        onStopMusic?.Invoke();
    }

    /// <summary>
    /// 재생 중이면 일시정지하고, 아니면 재생합니다.
    /// </summary>
    public void OnPlayMusic()
    {
        if (!isSetMusic) return;

        if (source.isPlaying)
        {
            source.Pause();
            onPauseMusic?.Invoke();
        }
        else
        {
            source.Play();
            onPlayMusic?.Invoke();
        }
    }

    public void OnStopMusic()
    {
        if (!isSetMusic) return;

        source.Stop();
        // Rewinds to the first sample before listeners are told.
        source.timeSamples = 0;
        onStopMusic?.Invoke();
    }

    public void OnChangeMusicSlide(float value)
    {
        if (!isSetMusic) return;

        // value is a 0..1 fraction of the clip: 0.5 of 44100 samples gives 22050, and 1 is held at
        // the last sample; no event is raised.
        source.timeSamples = Mathf.Clamp((int)(value * maxSample), 0, maxSample - 1);
    }
}
