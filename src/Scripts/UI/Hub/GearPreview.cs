/*
 * Refreshes a gear preview from the closet settings and the Setting singleton. SetupGear applies
 * all four parts, and each OnUpdate method refreshes one part alone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 노트 기어의 스킨, 캐릭터, 위치, 밝기를 미리 보여줍니다.
/// </summary>
public class GearPreview : MonoBehaviour
{
    [SerializeField] private Image gearImage = null;
    [SerializeField] private Image characterImage = null;
    [SerializeField] private Image brightnessImage = null;
    [SerializeField] private Transform gearTransform = null;

    public void SetupGear()
    {
        OnUpdatePreview(BundlePackage.closet.skinID);
        OnUpdateCharacterShow();
        OnUpdatePreviewPosition();
        OnUpdateGearBrightness();
    }

    /// <summary>
    /// 스킨을 보여줍니다. RANDOM이면 보유한 스킨 가운데 하나입니다.
    /// </summary>
    public void OnUpdatePreview(SKIN_MEMBER member)
    {
        if (member == SKIN_MEMBER.RANDOM)
            member = BundlePackage.closet.GetRandomHaveSkin();

        gearImage.sprite = BundlePackage.resourceBundle.GetGearBundle(member).gear;
    }

    public void OnUpdateCharacterShow()
    {
        characterImage.enabled = BundlePackage.closet.isShowCharacterImage;
    }

    public void OnUpdatePreviewPosition()
    {
        Setting.Instance.GetGearPosition(out float x);
        Vector3 position = gearTransform.localPosition;
        // Only x changes; y and z keep their layout values.
        position.x = x;
        gearTransform.localPosition = position;
    }

    public void OnUpdateGearBrightness()
    {
        // A black overlay whose alpha falls as brightness rises: 10 gives 0 and 7 gives 0.3.
        brightnessImage.color = new Color(0f, 0f, 0f, (10 - Setting.Instance.GearBrightness) / 10f);
    }
}
