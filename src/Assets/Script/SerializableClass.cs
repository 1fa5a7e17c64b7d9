/*
 * Keeps the game's player preferences in one lazily created singleton whose properties read and
 * write PlayerPrefs directly, so most settings live in PlayerPrefs rather than in fields. The
 * first access of Instance applies the stored frame rate, builds the key-binding tables, loads the
 * audio mixer and pushes each stored volume into it, and builds a resolution list before applying
 * the display mode. Only the key tables, the resolution list, the mixer and the derived hit volume
 * are held in memory. The rest of the file is label lookups for category enums, CSV parsing of
 * story scripts into rows grouped by story state, and serializable save-data containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Setting : ScriptableObject {

    #region Instance
    private static Setting instance;
    public static Setting Instance {
        get {
            // Steps below run once, on the first access, and their order matters: the mixer must
            // be loaded before any volume setter runs, and the resolution list must exist before
            // the index clamp and UpdateDisplayMode read it.
            if(instance == null) {
                instance = ScriptableObject.CreateInstance<Setting>();

                // FPS 세팅
                int currentRate = PlayerPrefs.GetInt(KEY_REFRESH_RATE, 3);
                // The default stored index 3 picks 144 from refreshRateValue.
                Application.targetFrameRate = instance.refreshRateValue[currentRate];

                // 입력키 로드.
                instance.noteKey4 = new InputKey[4];
                // Each lane gets a main binding read from its own PlayerPrefs key, with a default
                // key, and a sub binding that is KeyCode.None with an empty prefs key.
                instance.noteKey5 = new InputKey[5];

                // 4키모드 만들기.
                instance.noteKey4[0] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_4_0, (int)KeyCode.D), KEY_INPUT_MAIN_4_0), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                instance.noteKey4[1] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_4_1, (int)KeyCode.F), KEY_INPUT_MAIN_4_1), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                instance.noteKey4[2] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_4_2, (int)KeyCode.J), KEY_INPUT_MAIN_4_2), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                instance.noteKey4[3] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_4_3, (int)KeyCode.K), KEY_INPUT_MAIN_4_3), sub = new InputKey.Group(KeyCode.None, string.Empty) };

                // 5키모드 만들기
                instance.noteKey5[0] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_5_0, (int)KeyCode.S), KEY_INPUT_MAIN_5_0), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                instance.noteKey5[1] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_5_1, (int)KeyCode.D), KEY_INPUT_MAIN_5_1), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                // Lane 2 of the 5-key layout is the only lane whose sub binding is also stored,
                // with N as its default.
                instance.noteKey5[2] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_5_2, (int)KeyCode.V), KEY_INPUT_MAIN_5_2), sub = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_SUB_5_2, (int)KeyCode.N), KEY_INPUT_SUB_5_2) };
                instance.noteKey5[3] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_5_3, (int)KeyCode.K), KEY_INPUT_MAIN_5_3), sub = new InputKey.Group(KeyCode.None, string.Empty) };
                instance.noteKey5[4] = new InputKey() { main = new InputKey.Group((KeyCode)PlayerPrefs.GetInt(KEY_INPUT_MAIN_5_4, (int)KeyCode.L), KEY_INPUT_MAIN_5_4), sub = new InputKey.Group(KeyCode.None, string.Empty) };

                // 소리
                instance.mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("Mixer");
                // Each setter converts the 0–10 level to decibels, writes it to the mixer and
                // stores it. Master runs before Hit, so the derived hit volume computed by the
                // Master setter is recomputed once Hit is set.
                instance.VolumnMaster = PlayerPrefs.GetInt(KEY_VOLUMN_MASTER, 3);
                instance.VolumnBGM = PlayerPrefs.GetInt(KEY_VOLUMN_BGM, 8);
                instance.VolumnHit = PlayerPrefs.GetInt(KEY_VOLUMN_HIT, 7);
                instance.VolumnSE = PlayerPrefs.GetInt(KEY_VOLUMN_SE, 7);
                instance.VolumnVoice = PlayerPrefs.GetInt(KEY_VOLUMN_VOICE, 9);

                // Writing the stored value or default back means the getters, which pass no
                // default, see these values from the first run on.
                instance.VideoBrightness = PlayerPrefs.GetInt(KEY_VIDEO_BRIGHT, 10);
                instance.GearBrightness = PlayerPrefs.GetInt(KEY_GEAR_BRIGHT, 10);

                instance.VideoShow = (VIDEO_SHOW)PlayerPrefs.GetInt(KEY_VIDEO_SHOWING, 1);
                instance.SetGearPosition(PlayerPrefs.GetInt(KEY_GEAR_POSITION, 0));

                // 정렬 방식
                instance.SortType = (SORTER)PlayerPrefs.GetInt(KEY_SORT_TYPE, 0);
                // A stored 0 means true, matching the SortOrder property below.
                instance.SortOrder = PlayerPrefs.GetInt(KEY_SORT_ORDER, 0) == 0;

                // 전체화면 상태
                instance.DisplayMode = (DISPLAY_MODE)PlayerPrefs.GetInt(KEY_DISPLAY_MODE, 0);
                // Distinct compares the whole Resolution struct, including refresh rate, so
                // entries sharing width and height can survive it. The loop below keeps only the
                // first of each size. After Reverse, index 0, the default, is the entry that was
                // last in Screen.resolutions.
                Resolution[] resolutions = Screen.resolutions.Distinct().Reverse().ToArray();
                List<Resolution> resolutionList = new List<Resolution>();
                foreach(Resolution r in resolutions) {
                    int width = r.width;
                    int height = r.height;
                    bool isHave = false;
                    // Linear search over sizes already kept, matching both width and height.
                    for(int i = 0; i < resolutionList.Count; i++) {
                        if(resolutionList[i].width == width) {
                            if(resolutionList[i].height == height) {
                                isHave = true;
                                break;
                            }
                        }
                    }
                    if(!isHave)
                        resolutionList.Add(r);
                }
                instance.resolutions = resolutionList.ToArray();
                // The stored index is clamped to the list just built and written back, so
                // GetResolution can index the array later without further checks.
                instance.ResolutionIndex = Mathf.Clamp(PlayerPrefs.GetInt(KEY_RESOLUTION, 0), 0, instance.resolutions.Length - 1);
                instance.UpdateDisplayMode(instance.DisplayMode);
            }
            return instance;
        }
    }


    #endregion

    #region Setting Refresh Rate

    /// <summary>
    /// Indexed by the stored refresh-rate step 0–7.
    /// </summary>
    int[] refreshRateValue = new int[] { 60, 90, 120, 144, 165, 180, 200, 240 };
    private const string KEY_REFRESH_RATE = "REFRESH_RATE";

    /// <summary>
    /// Moves the stored step one left or right, clamped to 0–7, and applies the new frame rate. For
    /// example, from step 3 a left move gives step 2 and 120 fps. At step 7 a right move clamps
    /// back to 7, so nothing changes and the result is false.
    /// </summary>
    public bool ChangeRefreshRate(bool isLeft) {
        int change = PlayerPrefs.GetInt(KEY_REFRESH_RATE, 3);
        REFRESH_RATE rate = (REFRESH_RATE)Mathf.Clamp(change + (isLeft ? -1 : 1), 0, 7);
        if(change != (int)rate) {
            Application.targetFrameRate = refreshRateValue[(int)rate];
            PlayerPrefs.SetInt(KEY_REFRESH_RATE, (int)rate);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reads the same step key with default 3, so it returns 144 when nothing is stored.
    /// </summary>
    public int GetRefreshRate() {
        return refreshRateValue[PlayerPrefs.GetInt(KEY_REFRESH_RATE, 3)];
    }
    #endregion

    #region Sorter Condition
    private const string KEY_SORT_TYPE = "SORT_TYPE";
    private const string KEY_SORT_ORDER = "SORT_ORDER";

    public SORTER SortType {
        get {
            return (SORTER)PlayerPrefs.GetInt(KEY_SORT_TYPE, 0);
        }
        set {
            PlayerPrefs.SetInt(KEY_SORT_TYPE, (int)value);
        }
    }
    /// <summary>
    /// Stored inverted: true is saved as 0 and false as 1.
    /// </summary>
    public bool SortOrder {
        get {
            return PlayerPrefs.GetInt(KEY_SORT_ORDER, 0) == 0;
        }
        set {
            PlayerPrefs.SetInt(KEY_SORT_ORDER, value ? 0 : 1);
        }
    }

    #endregion

    #region Display mode
    private const string KEY_DISPLAY_MODE = "FULLSCREEN_MODE";

    public DISPLAY_MODE DisplayMode {
        get {
            // No default is passed, so a missing key reads as 0. The Instance getter writes a
            // value on first access.
            return (DISPLAY_MODE)PlayerPrefs.GetInt(KEY_DISPLAY_MODE);
        }
        set {
            PlayerPrefs.SetInt(KEY_DISPLAY_MODE, (int)value);
        }
    }
    public bool ChangeDisplayMode(bool isLeft) {
        DISPLAY_MODE beforeMode = DisplayMode;
        // Only ordinals 0 and 1 are reachable, so stepping past either end returns false without
        // touching the screen.
        DISPLAY_MODE mode = (DISPLAY_MODE)Mathf.Clamp((int)beforeMode + (isLeft ? -1 : 1), 0, 1);
        if(beforeMode != mode) {
            DisplayMode = mode;
            UpdateDisplayMode(mode);
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Reads the resolution through the static instance rather than this. It is first called from
    /// within the Instance getter after the instance field is assigned. Modes other than the two
    /// cases do nothing.
    /// </summary>
    private void UpdateDisplayMode(DISPLAY_MODE mode) {
        switch(mode) {
            case DISPLAY_MODE.FullScreen:
                Resolution fullscreen = instance.GetResolution();
                Screen.SetResolution(fullscreen.width, fullscreen.height, true);
                break;
            case DISPLAY_MODE.Window:
                Resolution window = instance.GetResolution();
                Screen.SetResolution(window.width, window.height, false);
                break;
        }
    }
    #endregion

    #region Resolution
    private const string KEY_RESOLUTION = "RESOLUTION";
    /// <summary>
    /// Filled only by the Instance getter.
    /// </summary>
    Resolution[] resolutions;
    public int ResolutionIndex {
        get {
            return PlayerPrefs.GetInt(KEY_RESOLUTION, 0);
        }
        set {
            PlayerPrefs.SetInt(KEY_RESOLUTION, value);
        }
    }
    /// <summary>
    /// Steps the stored index within the list, clamped at both ends, and applies the new size. The
    /// fullscreen flag comes from the current DisplayMode.
    /// </summary>
    public bool ChangeResolution(bool isLeft) {
        int before = ResolutionIndex;
        int index = Mathf.Clamp(before + (isLeft ? -1 : 1), 0, resolutions.Length - 1);

        if(before != index) {
            ResolutionIndex = index;
            Resolution resolution = resolutions[index];
            Screen.SetResolution(resolution.width, resolution.height, DisplayMode == DISPLAY_MODE.FullScreen);
            return true;
        } else return false;

    }
    /// <summary>
    /// Uses the stored index as it is and relies on the clamp done during initialisation.
    /// </summary>
    public Resolution GetResolution() {
        return resolutions[ResolutionIndex];
    }
    #endregion

    #region Note Gear Position
    private const string KEY_VIDEO_SHOWING = "VIDEO_SHOW";
    /// <summary>
    /// The setter is private, so this value is written only by the initialiser and
    /// ChangeVideoShowing.
    /// </summary>
    public VIDEO_SHOW VideoShow {
        get {
            return (VIDEO_SHOW)PlayerPrefs.GetInt(KEY_VIDEO_SHOWING);
        }
        private set {
            PlayerPrefs.SetInt(KEY_VIDEO_SHOWING, (int)value);
        }
    }
    public const float GEAR_POSITION_OFFSET = 560f;
    private const string KEY_GEAR_POSITION = "GEAR_POSITION";
    /// <summary>
    /// Maps stored position 0, 1 or 2 to an x of -560, 0 or 560. Any other stored value also gives
    /// -560, but the raw stored value is still returned.
    /// </summary>
    public int GetGearPosition(out float x) {
        int position = PlayerPrefs.GetInt(KEY_GEAR_POSITION);
        switch(position) {
            case 0:
                x = -GEAR_POSITION_OFFSET;
                break;
            case 1:
                x = 0;
                break;
            case 2:
                x = GEAR_POSITION_OFFSET;
                break;
            default:
                x = -GEAR_POSITION_OFFSET;
                break;
        }
        return position;
    }
    public void SetGearPosition(int value) {
        PlayerPrefs.SetInt(KEY_GEAR_POSITION, value);
    }
    public bool ChangeVideoShowing(bool isLeft) {
        int before = PlayerPrefs.GetInt(KEY_VIDEO_SHOWING);
        // Three states, 0 to 2. Like the other Change methods, it returns true only when the
        // stored value moved.
        int value = Mathf.Clamp(before + (isLeft ? -1 : 1), 0, 2);
        if(before != value) {
            VideoShow = (VIDEO_SHOW)value;
            return true;
        }
        return false;
    }
    public bool ChangeGearPosition(bool isLeft) {
        int value;
        // Only the stored index is needed here, so the x offset is discarded.
        int before = GetGearPosition(out _);
        // Clamping can also pull an out-of-range stored value back. For example, a stored 5 moved
        // left becomes 4, then 2, which differs from 5 and is saved.
        value = Mathf.Clamp(before + (isLeft ? -1 : 1), 0, 2);
        if(before != value) {
            SetGearPosition(value);
            return true;
        }
        return false;
    }
    #endregion

    #region BackScreen

    private const string KEY_VIDEO_BRIGHT = "VIDEO_BRIGHT";
    private const string KEY_GEAR_BRIGHT = "GEAR_BRIGHT";
    /// <summary>
    /// No range is enforced here. The value is stored as given.
    /// </summary>
    public int VideoBrightness {
        get {
            return PlayerPrefs.GetInt(KEY_VIDEO_BRIGHT);
        }
        set {
            PlayerPrefs.SetInt(KEY_VIDEO_BRIGHT, value);
        }
    }
    public int GearBrightness {
        get {
            return PlayerPrefs.GetInt(KEY_GEAR_BRIGHT);
        }
        set {
            PlayerPrefs.SetInt(KEY_GEAR_BRIGHT, value);
        }
    }
    #endregion

    #region Settting Volumn 0 ~ 10
    /// <summary>
    /// Loaded from Resources in the Instance getter. Every volume setter and SwitchMute calls into
    /// it.
    /// </summary>
    private UnityEngine.Audio.AudioMixer mixer;
    private const string KEY_VOLUMN_MASTER = "VOLUMN_MASTER";
    private const string KEY_VOLUMN_BGM = "VOLUMN_BGM";
    private const string KEY_VOLUMN_HIT = "VOLUMN_HIT";
    private const string KEY_VOLUMN_SE = "VOLUMN_SE";
    private const string KEY_VOLUMN_VOICE = "VOLUMN_VOICE";

    /// <summary>
    /// Besides the mixer and prefs, this setter also refreshes VolumnDirectHit, as the Hit setter
    /// does.
    /// </summary>
    public int VolumnMaster {
        get {
            return PlayerPrefs.GetInt(KEY_VOLUMN_MASTER);
        }
        set {
            var volumn = LogVolumn(value);
            mixer.SetFloat("Master", volumn);
            PlayerPrefs.SetInt(KEY_VOLUMN_MASTER, value);
            SetDirectVolumn();
        }
    }
    public int VolumnBGM {
        get {
            return PlayerPrefs.GetInt(KEY_VOLUMN_BGM);
        }
        set {
            var volumn = LogVolumn(value);
            mixer.SetFloat("BGM", volumn);
            PlayerPrefs.SetInt(KEY_VOLUMN_BGM, value);
        }
    }
    public int VolumnHit {
        get {
            return PlayerPrefs.GetInt(KEY_VOLUMN_HIT);
        }
        set {
            var volumn = LogVolumn(value);
            mixer.SetFloat("HIT", volumn);
            PlayerPrefs.SetInt(KEY_VOLUMN_HIT, value);
            SetDirectVolumn();
        }
    }
    public int VolumnSE {
        get {
            return PlayerPrefs.GetInt(KEY_VOLUMN_SE);
        }
        set {
            var volumn = LogVolumn(value);
            mixer.SetFloat("SE", volumn);
            PlayerPrefs.SetInt(KEY_VOLUMN_SE, value);
        }
    }
    public int VolumnVoice {
        get {
            return PlayerPrefs.GetInt(KEY_VOLUMN_VOICE);
        }
        set {
            var volumn = LogVolumn(value);
            mixer.SetFloat("Voice", volumn);
            PlayerPrefs.SetInt(KEY_VOLUMN_VOICE, value);
        }
    }
    /// <summary>
    /// Maps a 0–10 level to mixer decibels as 20·log10(level/10): 10 gives 0 dB, 5 gives about -6
    /// dB and 1 gives -20 dB. Zero or less gives -80 dB.
    /// </summary>
    private float LogVolumn(int value) {
        float volumn = 0;
        if(value <= 0) {
            volumn = -80f;
        } else {
            volumn = Mathf.Log10(value * 0.1f) * 20;
        }
        return volumn;
    }
    /// <summary>
    /// Linear product rather than decibels: master 3 and hit 7 give 0.3 × 0.7 × 0.6 = 0.126.
    /// </summary>
    private void SetDirectVolumn() {
        var totalVolumn = VolumnMaster * 0.1f;
        var hitVolumn = VolumnHit * 0.1f;
        VolumnDirectHit = totalVolumn * hitVolumn * 0.6f;
    }
    /// <summary>
    /// Muting passes -80, which takes the ≤0 branch and gives -80 dB. Unmuting reapplies the stored
    /// master level. PlayerPrefs is not changed either way.
    /// </summary>
    public void SwitchMute(bool isMute) {
        var volumn = LogVolumn(isMute ? -80 : VolumnMaster);
        mixer.SetFloat("Master", volumn);
    }
    /// <summary>
    /// Not persisted. Only the Master and Hit setters update it.
    /// </summary>
    public float VolumnDirectHit { get; private set; }
    #endregion

    /// <summary>
    /// Reapplies the stored display mode and the current resolution.
    /// </summary>
    public void Check() {
        UpdateDisplayMode(instance.DisplayMode);
    }


    #region Input Key

    /// <summary>
    /// Built in the Instance getter with 4 and 5 entries. Lane indexes are positions in these
    /// arrays.
    /// </summary>
    private InputKey[] noteKey4, noteKey5;

    /// <summary>
    /// Key layouts other than Key4 and Key5 return KeyCode.None. A sub request returns the lane's
    /// sub key, which is KeyCode.None for lanes with no stored sub binding.
    /// </summary>
    public KeyCode GetKey(KEY key, int index, bool isMain) {
        InputKey[] arr = null;
        switch(key) {
            case KEY.Key4: arr = noteKey4; break;
            case KEY.Key5: arr = noteKey5; break;
        }
        if(arr == null) return KeyCode.None;
        if(!isMain) return arr[index].sub.key;
        return arr[index].main.key;
    }

    /// <summary>
    /// Assigns inputKey to one lane's main or sub slot. Any other lane whose same slot already
    /// holds inputKey receives this lane's previous key, and each changed binding is saved under
    /// its own prefs key. For example, with the 4-key layout D F J K, giving lane 0 the key J
    /// leaves lane 2 with D.
    /// </summary>
    public void SetKey(KEY key, int index, KeyCode inputKey, bool isMain) {
        InputKey[] arr = null;
        switch(key) {
            case KEY.Key4: arr = noteKey4; break;
            case KEY.Key5: arr = noteKey5; break;
        }
        InputKey.Group selected = isMain ? arr[index].main : arr[index].sub;
        for(int i = 0; i < arr.Length; i++) {
            if(i != index) {
                InputKey.Group group = isMain ? arr[i].main : arr[i].sub;
                if(group.key == inputKey) {
                    group.key = selected.key;
                    PlayerPrefs.SetInt(group.prefsKey, (int)group.key);
                }
            }
        }
        selected.key = inputKey;
        PlayerPrefs.SetInt(selected.prefsKey, (int)selected.key);
    }

    /// <summary>
    /// PlayerPrefs key names for the bindings. Only lane 2 of the 5-key layout has a sub key.
    /// </summary>
    private const string KEY_INPUT_MAIN_4_0 = "KEY_4_0";
    private const string KEY_INPUT_MAIN_4_1 = "KEY_4_1";
    private const string KEY_INPUT_MAIN_4_2 = "KEY_4_2";
    private const string KEY_INPUT_MAIN_4_3 = "KEY_4_3";
    private const string KEY_INPUT_MAIN_5_0 = "KEY_5_0";
    private const string KEY_INPUT_MAIN_5_1 = "KEY_5_1";
    private const string KEY_INPUT_MAIN_5_2 = "KEY_5_2";
    private const string KEY_INPUT_SUB_5_2 = "KEY_5_2_S";
    private const string KEY_INPUT_MAIN_5_3 = "KEY_5_3";
    private const string KEY_INPUT_MAIN_5_4 = "KEY_5_4";

    #endregion
}

/// <summary>
/// Extension methods that turn a category enum's ordinal into a Korean label or a single-character
/// key.
/// </summary>
public static class MemberConvert {
    private static string[] memberKorea = new string[] { "아이네", "징버거", "릴파", "주르르", "고세구", "비챤", "이세돌", "우왁굳", "왁타버스", "팬메이드", "쇼츠" };
    private static char[] memberKey = new char[] { 'i', 'b', 'l', 'j', 'g', 'v', 'd', 'w' };

    /// <summary>
    /// DontShow gets a fixed label. Every other value indexes the label array by its ordinal.
    /// </summary>
    public static string ToKorea(this STORY_CATEGORY member) {
        if(member == STORY_CATEGORY.DontShow)
            return "등장하지 않음";
        return memberKorea[(int)member];
    }
    public static char ToKey(this STORY_CATEGORY member) {
        return memberKey[(int)member];
    }
    /// <summary>
    /// MUSIC_CATEGORY shares the same label array by ordinal, and None gets its own fixed label.
    /// </summary>
    public static string ToKorea(this MUSIC_CATEGORY member) {
        if(member == MUSIC_CATEGORY.None)
            return "알 수 없음";
        return memberKorea[(int)member];
    }
}

[System.Serializable]
public class StoryRow {
    public string name;
    public string talk;
    public bool isLeft;
    public string sprite1;
    public string sprite2;
    public string bg;
    public string voice;
    /// <summary>
    /// Parses one comma-separated script line and needs at least 8 columns. Column 0 is the state
    /// marker handled by Story and is ignored here. "@" in the talk column becomes a newline. An
    /// empty side column or "L" means left, and any other value means right.
    /// </summary>
    public StoryRow(string row) {
        string[] args = row.Trim().Split(',');
        name = args[1];
        talk = args[2].Replace("@", "\n");
        if(string.IsNullOrEmpty(args[3]))
            isLeft = true;
        else
            isLeft = args[3] == "L";
        sprite1 = args[4];
        sprite2 = args[5];
        bg = args[6];
        voice = args[7];
    }
}

[System.Serializable]
public class Story {
    public Dictionary<STORY_STATE, StoryRow[]> storyRows;
    /// <summary>
    /// Skips the first line and groups the remaining lines by story state. A line whose first
    /// column is non-empty starts a new group, named by parsing that column as STORY_STATE, and the
    /// rows gathered so far are stored under the previous state. For example, with lines "Start,…",
    /// ",…" and "End,…", None gets an empty array, Start gets two rows and End gets one. A repeated
    /// state name makes Dictionary.Add throw.
    /// </summary>
    public Story(string text) {
        string[] str = text.Split('\n');
        storyRows = new Dictionary<STORY_STATE, StoryRow[]>();
        List<StoryRow> row = new List<StoryRow>();
        STORY_STATE last = STORY_STATE.None;
        // 첫줄은 제목.
        for(int i = 1; i < str.Length ; i++) {
            // Whitespace-only lines, including a trailing "\r" or an empty last line, are skipped.
            // Other lines keep their "\r", which StoryRow trims off.
            if(string.IsNullOrWhiteSpace(str[i])) continue;
            string[] args = str[i].Split(',');
            if(!string.IsNullOrEmpty(args[0])) {
                storyRows.Add(last, row.ToArray());
                last = (STORY_STATE)Enum.Parse(typeof(STORY_STATE), args[0]);
                row.Clear();
            }
            row.Add(new StoryRow(str[i]));
        }
        // Flushes the last group, because the loop stores a group only when the next marker
        // appears.
        storyRows.Add(last, row.ToArray());
    }
}

[System.Serializable]
public class Stage {
    public STORY_CATEGORY category;
    public string[] readyList;
    /// <summary>
    /// The ready list comes in as params, so callers can list entries inline or pass an array.
    /// </summary>
    public Stage(STORY_CATEGORY category, params string[] readyList) {
        this.category = category;
        this.readyList = readyList;
    }
}

/// <summary>
/// 저장용 카드 데이터
/// </summary>
[System.Serializable]
public class HaveCard {
    public string name;
    public CARD id;
    public int level;
    public int maxLevel;
    public HaveCard() {
        this.name = string.Empty;
        this.id = CARD.None;
        this.level = 0;
        this.maxLevel = 0;
    }
    public HaveCard(Card card) {
        this.name = card.name;
        this.id = card.id;
        this.level = card.level;
        this.maxLevel = card.maxLevel;
    }
    /// <summary>
    /// True once level reaches or passes maxLevel. A card built with the default constructor (0/0)
    /// already counts as max level.
    /// </summary>
    public bool isMaxLevel => maxLevel <= level;
}

/// <summary>
/// Plain serializable container. The Header attributes only group fields in the Unity inspector and
/// have no effect at runtime.
/// </summary>
[System.Serializable]
public class StorySaveData : IBundle {

    // cards
    public List<HaveCard> haveCards;
    public Stage[] stages;

    [Header("Stage")]
    public STORY_STATE storyState;
    public MUSIC_STATE musicState;
    public STORY_DIFFICULT difficult;
    public bool isBeforeFail;
    public int downLevelCount;
    public int storyLevel;
    public bool isReadStory;

    [Header("Status")]
    public int maxHp;
    public int hp;
    public int failHp;

    [Header("Exist")]
    public bool isStoryData;

    public void RegisterEvent(Action save, Action load) { }
}
