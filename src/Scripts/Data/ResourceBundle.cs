/*
 * Holds per-skin gear sprites and sounds, plus sprites for the mode toggles, as a ScriptableObject
 * asset.
 */
using System;
using UnityEngine;

/// <summary>
/// 스킨별 그림과 소리, 모드 토글 그림을 담은 리소스 에셋 (Resources/ResourceBundle)
/// </summary>
public class ResourceBundle : ScriptableObject
{
    [Serializable]
    public class ModeSprite
    {
        public Sprite plusOn;
        public Sprite plusOff;
        public Sprite normalOn;
        public Sprite normalOff;
    }

    [SerializeField]
    private GearBundle[] gearBundles = null;

    public GearBundle GetGearBundle(SKIN_MEMBER member)
    {
        // Indexes by the enum value, so the array must follow SKIN_MEMBER order from DEFAULT at 0,
        // and RANDOM (-1) must be resolved before the call.
        return gearBundles[(int)member];
    }
}

[Serializable]
public class GearBundle
{
    public Sprite gear;
    public GearAudio audio;
}

[Serializable]
public class GearAudio
{
    public AudioClip equip;
}
