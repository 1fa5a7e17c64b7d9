/*
 * Shows a record rank as an icon with an optional full-combo mark, and falls back to an empty
 * placeholder when there is no rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainRecordRank : MonoBehaviour
{
    [SerializeField] private Sprite[] rankSprites = null;
    [SerializeField] private Image emptyImage = null;
    [SerializeField] private Image rankImage = null;
    [SerializeField] private Image fullComboImage = null;

    private void Awake() => Clear();

    public void SetupRank(RANK rank, bool isFullCombo)
    {
        if (rank == RANK.None)
        {
            Clear();
            return;
        }

        emptyImage.enabled = false;
        rankImage.enabled = true;
        // rankSprites is indexed by the RANK value, and Mark reuses the Kagae sprite.
        rankImage.sprite = rankSprites[(int)(rank == RANK.Mark ? RANK.Kagae : rank)];
        // Kagae always shows the full-combo mark, whatever isFullCombo says.
        fullComboImage.enabled = isFullCombo || rank == RANK.Kagae;
    }

    private void Clear()
    {
        emptyImage.enabled = true;
        rankImage.enabled = false;
        fullComboImage.enabled = false;
    }
}
