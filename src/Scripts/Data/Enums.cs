/// <summary>
/// 채보 난이도 모드
/// </summary>
public enum MODE
{
    Messi,
    Ronaldo,
    Neymar,
    Mbappe
}

/// <summary>
/// 키 배치
/// </summary>
public enum KEY
{
    Key4,
    Key5
}

/// <summary>
/// 노트 종류
/// </summary>
public enum NOTE
{
    Single,
    Long
}

/// <summary>
/// 타격음 종류
/// </summary>
public enum SE_HIT
{
    RANDOM = -1,
    SNARE = 0,
    KICK,
    CLAP,
    HIHAT,
    TAMBOURINE,
    WOOD
}

/// <summary>
/// 스킨 멤버
/// </summary>
public enum SKIN_MEMBER
{
    RANDOM = -1,
    DEFAULT = 0,
    INE,
    JINGBURGER,
    LILPA,
    JURURU,
    GOSEGU,
    VIICHAN,
    WAKGOOD
}

/// <summary>
/// 정렬 방식: 오름차순 종류 다음에 같은 순서의 내림차순 종류
/// </summary>
public enum SORTER
{
    Title,
    Artist,
    Level,
    TitleReverse,
    ArtistReverse,
    LevelReverse
}

public static class SorterConvert
{
    private static string[] sorterText = new string[] { "제목", "가수", "레벨" };

    public static string ToText(this SORTER sorter)
    {
        return sorterText[(int)sorter % sorterText.Length];
    }
}

/// <summary>
/// 스토리 멤버
/// </summary>
public enum STORY_CATEGORY
{
    DontShow = -1,
    INE,
    JINGBURGER,
    LILPA,
    JURURU,
    GOSEGU,
    VIICHAN,
    ISEDOL,
    WAKGOOD
}

/// <summary>
/// 노래 분류
/// </summary>
public enum MUSIC_CATEGORY
{
    None = -1,
    INE,
    JINGBURGER,
    LILPA,
    JURURU,
    GOSEGU,
    VIICHAN,
    ISEDOL,
    WAKGOOD,
    WAKTAVERSE,
    FANMADE,
    SHORTS
}

public enum BEAT_METER
{
    BEAT4,
    BEAT3
}

public enum TOP_MENU
{
    File,
    Edit
}

public enum CLOSET_OPTION
{
    MODE,
    PATTERN,
    RATE,
    CIRCLE_NOTE,
    CHARACTER,
    HIT,
    SKIN
}

public enum GAMEMODE
{
    OFF,
    PLUS,
    AUTO
}

public enum PATTERN
{
    OFF,
    MIRROR,
    RANDOM
}

public enum STORY_STATE
{
    None,
    Intro,
    Stage,
    Clear,
    Fail,
    Ending
}

public enum MUSIC_STATE
{
    None,
    Ready,
    Clear,
    Fail
}

public enum STORY_DIFFICULT
{
    Easy,
    Normal,
    Hard
}

public enum DISPLAY_MODE
{
    FullScreen,
    Window
}

public enum VIDEO_SHOW
{
    THUMNAIL,
    VIDEO,
    HIDE
}

public enum REFRESH_RATE
{
    HZ_60,
    HZ_90,
    HZ_120,
    HZ_144,
    HZ_165,
    HZ_180,
    HZ_200,
    HZ_240
}

public enum CARD
{
    None,
    INE,
    JINGBURGER,
    LILPA,
    JURURU,
    GOSEGU,
    VIICHAN
}

/// <summary>
/// 기록 등급: Kagae는 풀콤보, Mark는 Kagae의 그림으로 표시됩니다.
/// </summary>
public enum RANK
{
    None = -1,
    B,
    A,
    S,
    Kagae,
    Mark
}

public enum ARCHIVEMENT
{
    HideOnLordetra,
    FirstClear,
    FullCombo
}
