/// <summary>
/// Skin picker built on ClosetGearManager that keeps the chosen SKIN_MEMBER in a static property
/// other classes can read. The slot index is the value plus one, covering -1 to 7 in nine slots,
/// and slots for unowned skins are locked. Submit on an owned skin equips it, plays that skin's
/// equip voice (using Closet.randomSkinID for RANDOM) and updates the equipped mark; a refused
/// equip plays the block sound, and an unowned skin plays the locked sound. An arrow press that
/// changes the value selects the new slot, refreshes the GearPreview and plays one of two slide
/// sounds, chosen by isSlideAudio.
/// </summary>
public class ClosetGearSkin : ClosetGearManager
{
    [UnityEngine.SerializeField]
    protected GearPreview preview;

    private Closet closet;

    public static SKIN_MEMBER currentID { get; private set; }

    protected override void InitType()
    {
        closet = BundlePackage.closet;
        currentID = closet.skinID;

        for (int i = -1; i < 8; i++)
        {
            this.buttons[i + 1].OnSwitchLock(!closet.IsHaveItem((SKIN_MEMBER)i));
        }
        current = this.buttons[(int)currentID + 1];
    }

    public override void OnSubmit()
    {
        if (closet.IsHaveItem(currentID))
        {
            if (closet.EquipItem(currentID))
            {
                SKIN_MEMBER smid = currentID;
                if (currentID == SKIN_MEMBER.RANDOM)
                {
                    smid = Closet.randomSkinID;
                }
                AudioManager.Instance.PlayVoice(BundlePackage.resourceBundle.GetGearBundle(smid).audio.equip);
                UpdateEquip();
            }
            else
            {
                AudioManager.Instance.PlaySe(AudioManager.SE.Block);
            }
        }
        else
        {
            AudioManager.Instance.PlaySe(AudioManager.SE.Locked);
        }
    }

    protected override UIButton OnArrowLeft()
    {
        SKIN_MEMBER smid = closet.ChangeItem(currentID, true);
        if (currentID != smid)
        {
            currentID = smid;
            current = buttons[(int)currentID + 1];
            OnMovedContent();
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        SKIN_MEMBER smid = closet.ChangeItem(currentID, false);
        if (currentID != smid)
        {
            currentID = smid;
            current = buttons[(int)currentID + 1];
            OnMovedContent();
        }

        return this;
    }

    protected override void OnMovedContent()
    {
        base.OnMovedContent();
        preview.OnUpdatePreview(currentID);
        AudioManager.Instance.PlaySe(isSlideAudio ? AudioManager.SE.SlideMove : AudioManager.SE.SlideMove2);
    }
}
