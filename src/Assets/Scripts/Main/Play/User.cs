/// <summary>
/// 플레이 중인 유저의 상태
/// </summary>
public class User
{
    public static User Instance { get; } = new User();

    public float UserSpeed = 1f;
    public PlayMusicBundle selectedBundle;
    public bool isStoryMode;
}

/// <summary>
/// 싱크 조절 룸이 끝나면 돌아갈 씬
/// </summary>
public static class TimmingGuide
{
    public static string beforeScene;
}
