using UnityEngine;

/// <summary>
/// 지연 없이 타격음을 재생합니다.
/// </summary>
public class DirectWav : Singleton<DirectWav>
{
    [SerializeField]
    private AudioSource source = null;
    [SerializeField]
    private AudioClip[] hitClips = null;

    private AudioClip current;

    private void Start()
    {
        ChangeCurrent();
    }

    /// <summary>
    /// 재생할 타격음을 바꿉니다. RANDOM이면 보유한 타격음 가운데 하나입니다.
    /// </summary>
    public void ChangeSE(SE_HIT type)
    {
        if (type == SE_HIT.RANDOM)
            type = BundlePackage.closet.GetRandomHaveHit();

        current = hitClips[(int)type];
    }

    /// <summary>
    /// 착용 중인 타격음으로 바꿉니다.
    /// </summary>
    public void ChangeCurrent()
    {
        ChangeSE(BundlePackage.closet.hitType);
    }

    public void Play()
    {
        source.PlayOneShot(current, Setting.Instance.VolumnDirectHit);
    }
}
