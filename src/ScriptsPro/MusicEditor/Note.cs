/*
 * Positions a note by lane and time, and plays a hit sound through DirectWav when the note is
 * struck.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 기어 위의 노트. 레인과 시간으로 자리를 잡습니다.
/// </summary>
public class Note : MonoBehaviour
{
    public const float LANE_WIDTH = 100f;
    public const float PIXEL_PER_MILLISEC = 0.5f;

    [SerializeField]
    private Image image = null;

    public Image noteImage { get { return image; } }
    public NoteData data { get; private set; }
    public bool isHit { get; set; }

    public virtual void SetNote(KEY key, NoteData data, bool isEditMode = false)
    {
        this.data = data;
        int lanes = key == KEY.Key4 ? 4 : 5;
        // Lanes are centered on x 0: with four lanes index 0 sits at -150 and index 3 at 150, and
        // with five lanes index 2 sits at 0; y is the head time times 0.5.
        transform.localPosition = new Vector3((data.index - (lanes - 1) / 2f) * LANE_WIDTH, (float)data.headMilliSec * PIXEL_PER_MILLISEC, 0f);
    }

    /// <summary>
    /// 판정선에 닿으면 타격음을 냅니다.
    /// </summary>
    public virtual void HitSuccess()
    {
        isHit = true;
        if (DirectWav.Instance != null)
            DirectWav.Instance.Play();
    }
}
