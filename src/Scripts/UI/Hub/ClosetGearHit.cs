/// <summary>
/// Hit-sound picker built on ClosetGearManager: InitType reads the equipped hit from
/// BundlePackage.closet, locks the slots of unowned sounds and loads the current sound into
/// DirectWav. The slot index is the SE_HIT value plus one, covering values -1 to 5 in seven slots.
/// An arrow press asks the closet for the next value and, when it changes, selects that slot, sets
/// nextHitTime 0.1 seconds ahead and plays the sound. Submit equips an owned sound, then plays a
/// preview at most once per 0.15 seconds; for RANDOM it first loads a random owned hit.
/// </summary>
public class ClosetGearHit : ClosetGearManager
{
    private SE_HIT currentID;

    private Closet closet;

    private float nextHitTime = 0f;

    protected override void InitType()
    {
        closet = BundlePackage.closet;
        currentID = closet.hitType;
    
        for (int i = -1; i < 6; i++)
        {
            this.buttons[i + 1].OnSwitchLock(!closet.IsHaveItem((SE_HIT)i));
        }
        current = this.buttons[(int)currentID + 1];

        DirectWav.Instance.ChangeSE(currentID);
    }

    public override void OnSubmit()
    {
        if (closet.IsHaveItem(currentID))
        {
            closet.EquipItem(currentID);
            UpdateEquip();
        }

        if (UnityEngine.Time.time >= nextHitTime)
        {
            nextHitTime = UnityEngine.Time.time + 0.15f;
            SE_HIT sid = currentID;
            if (currentID == SE_HIT.RANDOM)
            {
                sid = closet.GetRandomHaveHit();
                DirectWav.Instance.ChangeSE(sid);
            }

            DirectWav.Instance.Play();
        }
    }

    protected override UIButton OnArrowLeft()
    {
        SE_HIT sid = closet.ChangeItem(currentID, true);
        if (currentID != sid)
        {
            currentID = sid;
            current = buttons[(int)currentID + 1];
            OnMovedContent();
        }

        return this;
    }

    protected override UIButton OnArrowRight()
    {
        SE_HIT sid = closet.ChangeItem(currentID, false);
        if (currentID != sid)
        {
            currentID = sid;
            current = buttons[(int)currentID + 1];
            OnMovedContent();
        }

        return this;
    }

    protected override void OnMovedContent()
    {
        base.OnMovedContent();
        nextHitTime = UnityEngine.Time.time + 0.1f;
        DirectWav.Instance.ChangeSE(currentID);
        DirectWav.Instance.Play();
    }
}
