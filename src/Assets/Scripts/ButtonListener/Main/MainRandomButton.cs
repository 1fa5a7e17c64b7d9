/*
 * Sets the random-level range stored on BundlePackage.closet from left and right arrow presses,
 * with one serialized instance for each bound. The minimum never goes below 1 and the maximum
 * never goes above 20. The gap max minus min is kept at 3 or more. Each accepted step redraws
 * MainRandomLevel's toggles and plays a slide sound.
 */
using UnityEngine;

public class MainRandomButton : UIButton
{
    private enum TYPE { Min, Max }

    [Header("Type")]
    [SerializeField] private TYPE type = TYPE.Min;

    protected override UIButton OnArrowLeft()
    {
        int min = BundlePackage.closet.randomLevelMin;
        int max = BundlePackage.closet.randomLevelMax;

        switch (type)
        {
            case TYPE.Min:
                // At the floor of 1 the press is ignored, with no sound or popup.
                if (min <= 1) break;

                BundlePackage.closet.randomLevelMin--;
                MainRandomLevel.Instance.UpdateRandomLevel();
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
                break;

            case TYPE.Max:
                // A gap of 4 or more is needed before the range can shrink. For example, min 2 and
                // max 6 may drop to max 5, but min 2 and max 5 is refused with the locked sound
                // and a popup.
                if (Mathf.Abs(max - min) >= 4)
                {
                    BundlePackage.closet.randomLevelMax--;
                    AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
                    MainRandomLevel.Instance.UpdateRandomLevel();
                    break;
                }

                AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
                Singleton<SystemPopup>.Instance.Show("레벨 구간은 3아래로 줄어들 수 없습니다.");
                break;
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        int min = BundlePackage.closet.randomLevelMin;
        int max = BundlePackage.closet.randomLevelMax;

        switch (type)
        {
            case TYPE.Min:

                // Raising the minimum also shrinks the gap, so it uses the same gap-of-4 rule as
                // lowering the maximum.
                if (Mathf.Abs(max - min) >= 4)
                {
                    BundlePackage.closet.randomLevelMin++;
                    MainRandomLevel.Instance.UpdateRandomLevel();
                    AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
                }
                else
                {
                    AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
                    Singleton<SystemPopup>.Instance.Show("레벨 구간은 3이하로 줄어들 수 없습니다.");
                }

                break;

            case TYPE.Max:
                // At the ceiling of 20 the press is ignored silently.
                if (max >= 20) break;

                BundlePackage.closet.randomLevelMax++;
                MainRandomLevel.Instance.UpdateRandomLevel();
                AudioManager.Instance.PlaySe(AudioManager.SE.SlideMove);
                break;
        }

        return this;
    }
}
