/*
 * Describes a song and its playable charts. MusicInfo holds the metadata. MusicBundle adds the
 * media sources, and its UpdateMusic picks either the original media or one hidden variant before
 * loading the audio. PlayMusicBundle keeps the charts with a parallel array of their modes and
 * tracks which chart is current. MainMusicBundle is a read-only wrapper that exposes the metadata
 * with a capped bpm and forwards mode changes to the wrapped bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class MusicInfo
{
    public string title;
    public string artist;
    public MUSIC_CATEGORY musicCategory;
    public STORY_CATEGORY storyCategory;
    public int bpm;
    public BEAT_METER beatMeter;
    public string url;
    public string version;
    public int time;

    public MusicInfo()
    {
        title = string.Empty;
        artist = string.Empty;
        musicCategory = MUSIC_CATEGORY.INE;
        storyCategory = STORY_CATEGORY.DontShow;
        bpm = 0;
        beatMeter = BEAT_METER.BEAT4;
    }

    /// <summary>
    /// Info counts as set only with a non-empty title and a positive bpm, so info built by the
    /// default constructor fails this check.
    /// </summary>
    public bool IsSetInfo()
    {
        return !string.IsNullOrEmpty(title) && bpm > 0;
    }
}

[Serializable]
public abstract class MusicBundle
{
    /// <summary>
    /// Pairs a video source with an audio source. The original and each hidden variant use one
    /// pack.
    /// </summary>
    public class MusicPack
    {
        public string videoUrl;
        public string audioUrl;
        public MusicPack(string videoUrl, string audioUrl)
        {
            this.videoUrl = videoUrl;
            this.audioUrl = audioUrl;
        }
    }

    public string folder;
    public string rootFileName;
    public MusicInfo info;
    public string videoUrl;
    public AudioClip audioClip;
    public string previewUrl;
    public MusicPack original;
    public MusicPack[] hidden;
    public Sprite album;
    /// <summary>
    /// -1 means the original media is in use. Any other value is an index into hidden.
    /// </summary>
    public int hiddenIndex;

    public MusicSheet sheet;
    /// <summary>
    /// Reads from the current sheet, so sheet must be assigned before this is used.
    /// </summary>
    public MODE mode { get { return sheet.mode; } }

    protected MusicBundle(string folder, string rootFileName, MusicPack original, MusicInfo info)
    {
        this.folder = folder;
        this.rootFileName = rootFileName;
        this.original = original;
        this.info = info;
        // Starts from the original video until UpdateMusic chooses otherwise.
        this.videoUrl = original.videoUrl;

        hiddenIndex = -1;
    }

    protected MusicBundle(string folder, string rootFileName, MusicPack original, MusicInfo info, MusicPack[] hidden, string previewUrl, Sprite album) : this(folder, rootFileName, original, info) 
    {
        this.hidden = hidden;
        this.previewUrl = previewUrl;
        this.album = album;

        hiddenIndex = -1;
    }

    public void UpdateMusic(Action callback = null)
    {
        // Reset on every call so that a variant picked earlier does not stick.
        hiddenIndex = -1;

        // Hidden variants are considered only when the array exists and story mode is off.
        if (this.hidden != null && !User.Instance.isStoryMode)
        {
            DateTime time = DateTime.Now;
            //숨김곡은 10%의 확률로 등장하며, 4월 1일에는 항상 등장합니다.
            bool isHide = UnityEngine.Random.Range(0, 10) == UnityEngine.Random.Range(0, 10);
            if (time.Month == 4 && time.Day == 1)
                isHide = true;
           
            
            // The two rolls above match in 10 of the 100 equally likely pairs, which gives the ten
            // percent.
            if (isHide)
            {
                // Each hidden variant is equally likely, and the achievement check runs every time
                // a variant is chosen.
                hiddenIndex = UnityEngine.Random.Range(0, this.hidden.Length);
                BundlePackage.archivement.OnCheck(ARCHIVEMENT.HideOnLordetra, true);
            }
        }

        this.videoUrl = hiddenIndex < 0 ? original.videoUrl : hidden[hiddenIndex].videoUrl;
        // The callback runs only from inside the loader's callback, after audioClip has been
        // stored, so callers can use the clip there.
        MusicDB.LoadAudioClip(hiddenIndex < 0 ? original.audioUrl : hidden[hiddenIndex].audioUrl, audioClip =>
        {
            this.audioClip = audioClip;
            callback?.Invoke();
        });
    }
}

[Serializable]
public class PlayMusicBundle : MusicBundle
{
    [SerializeField]
    MusicSheet[] sheets;
    [SerializeField]
    MODE[] activeModes;

    /// <summary>
    /// A None music category marks the random-pick entry.
    /// </summary>
    public bool isRandom { get { return info.musicCategory == MUSIC_CATEGORY.None; } }

    /// <summary>
    /// Returns a fresh copy on every call, so callers cannot alter activeModes.
    /// </summary>
    public MODE[] ActiveModes
    {
        get
        {
            List<MODE> modeList = new List<MODE>();
            for (int i = 0; i < activeModes.Length; i++)
            {
                modeList.Add(activeModes[i]);
            }
            return modeList.ToArray();
        }
    }

    public MusicSheet[] MusicSheets
    {
        get
        {
            return sheets;
        }
    }

    public PlayMusicBundle(string folder, string rootFileName, MusicPack original, MusicInfo info, MusicPack[] hidden, string previewUrl, Sprite album, MusicSheet[] sheets) : base(folder, rootFileName, original, info, hidden, previewUrl, album)
    {
        this.sheets = sheets;
        // activeModes[i] is the mode of sheets[i], and ChangeMode relies on this shared order.
        // sheets needs at least one entry, since the first one becomes current.
        this.activeModes = sheets.Select(sheet => sheet.mode).ToArray();
        this.sheet = sheets[0];
    }

    public bool IsContains(MODE mode)
    {
        return ActiveModes.Contains(mode);
    }

    public bool ChangeMode(bool isLeft)
    {
        int index = Array.IndexOf(ActiveModes, sheet.mode);
        // Example with three modes and the current one at index 0: going left clamps -1 to 0, so
        // the sheet stays the same and false is returned. Going right gives index 1 and true.
        int changeIndex = Mathf.Clamp(index + (isLeft ? -1 : 1), 0, ActiveModes.Length - 1);
        sheet = sheets[changeIndex];
        return index != changeIndex;
    }
    public bool ChangeMode(MODE mode)
    {
        if (!ActiveModes.Contains(mode))
            return false;

        // The same index picks the chart, because both arrays share one order.
        int index = Array.IndexOf(ActiveModes, mode);
        sheet = sheets[index];
        return true;
    }

    /// <summary>
    /// Returns true as soon as any chart's level lies within min..max inclusive, and false when no
    /// chart does.
    /// </summary>
    public bool ContainsLevel(int min, int max)
    {
        foreach (var sheet in sheets)
        {
            if (min <= sheet.level && sheet.level <= max)
                return true;
        }
        return false;
    }
}

public class MainMusicBundle
{
    public static readonly int MAX_BPM = 230;

    protected PlayMusicBundle bundle { get; }
    public string rootFileName { get { return bundle.rootFileName; } }
    public string title { get { return bundle.info.title; } }
    public string artist { get { return bundle.info.artist; } }
    public string url { get { return bundle.info.url; } }
    public string previewUrl { get { return bundle.previewUrl; } }
    public bool isRandom { get { return bundle.isRandom; } }
    public float bpm
    {
        get
        {
            // Example: a bpm of 240 is reported as 120, while 230 stays 230.
            if (bundle.info.bpm > MAX_BPM)
                return bundle.info.bpm / 2f;
            else
                return bundle.info.bpm;
        }
    }
    public int time { get { return bundle.info.time; } }
    public string made { get { return this.bundle.info.version; } }
    public bool isStory { get { return bundle.info.storyCategory != STORY_CATEGORY.DontShow; } }
    public Sprite album { get { return bundle.album; } }
    public virtual MODE mode { get { return bundle.mode; } }
    public virtual PlayMusicBundle Bundle { get { return bundle; } }

    public MainMusicBundle(PlayMusicBundle bundle)
    {
        this.bundle = bundle;
    }

    public virtual bool ContainsMode(MODE mode)
    {
        return this.bundle.ActiveModes.Contains(mode);
    }

    public virtual bool ChangeMode(bool isLeft)
    {
        return this.bundle.ChangeMode(isLeft);
    }

    public virtual bool ChangeMode(MODE mode)
    {
        return this.bundle.ChangeMode(mode);
    }

    /// <summary>
    /// Two entries count as the same song when their root file names match.
    /// </summary>
    public virtual bool Predicate(MainMusicBundle target)
    {
        return this.rootFileName == target.rootFileName;
    }

    public virtual bool Predicate(Lordetra.UserRecord.LastSelectedMusic target)
    {
        return this.rootFileName == target.musicName;
    }
}
