/*
 * Modal panel that fills its text fields and dropdowns from an EditMusicBundle's info, lets the
 * user edit them, and writes them back. Show stores the bundle and callback, fills the fields,
 * opens the panel and starts IEUpdate, which handles Tab, Enter and Escape until the panel is
 * hidden. OnConfirm validates the fields and, when editing an existing bundle, asks through a
 * popup before applying. ConfirmHandler and OnCancel report through the stored callback, passing
 * true only when values were written, and then hide the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using TMPro;
using System;


public class EditMusicInfo : Singleton<EditMusicInfo>
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private GameObject cancelButton;

    [Space]
    [SerializeField]
    private TMP_Text windowText;
    [SerializeField]
    private TMP_InputField titleText;
    [SerializeField]
    private TMP_InputField artistText;
    [SerializeField]
    private TMP_InputField bpmText;
    [SerializeField]
    private TMP_InputField urlText;
    [SerializeField]
    private TMP_InputField versionText;
    [SerializeField]
    private TMP_Dropdown musicCategoryDropdown;
    [SerializeField]
    private TMP_Dropdown storyCategoryDropdown;
    [SerializeField]
    private TMP_Dropdown meterDropdown;


    /// <summary>
    /// Captured in Show from EventSystem.current and read by IEUpdate to find the focused control.
    /// </summary>
    private EventSystem system;
    private EditMusicBundle bundle;
    private Action<bool> onEndEdit;
    /// <summary>
    /// True when opened for a new bundle: the cancel button is hidden and OnConfirm skips the
    /// overwrite confirmation.
    /// </summary>
    private bool isCreateNew;


    private void Start()
    {
        panel.SetActive(false);

        musicCategoryDropdown.ClearOptions();
        // Eleven options for MUSIC_CATEGORY values 0 to 10, so the option index equals the enum
        // value.
        musicCategoryDropdown.AddOptions(Enumerable.Range(0, 11).Select((c) =>
        {
            return ((MUSIC_CATEGORY)c).ToKorea();
        }).ToList());

        storyCategoryDropdown.ClearOptions();
        // Range(-1, 9) yields values -1 to 7, so the option index is the STORY_CATEGORY value plus
        // one; Show adds 1 and ConfirmHandler subtracts 1 to keep this mapping.
        storyCategoryDropdown.AddOptions(Enumerable.Range(-1, 9).Select((c) =>
        {
            return ((STORY_CATEGORY)c).ToKorea();
        }).ToList());
    }

    private IEnumerator IEUpdate()
    {
        // Runs one pass per frame and ends once ConfirmHandler or OnCancel hides the panel.
        while (panel.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                if (system.currentSelectedGameObject == null)
                {
                    yield return null;
                    continue;
                }

                Selectable s = system.currentSelectedGameObject.GetComponent<Selectable>();
                if (s == null)
                {
                    yield return null;
                    continue;
                }

                // Tab moves focus to the selectable linked below and Shift+Tab (left Shift only)
                // to the one above.
                Selectable ns = Input.GetKey(KeyCode.LeftShift) ? s.FindSelectableOnUp() : s.FindSelectableOnDown();
                if (ns != null)
                {
                    ns.Select();
                }
            }

            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                OnConfirm();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCancel();
            }

            yield return null;
        }
        yield return new WaitForEndOfFrame();
    }

    public void Show(bool isCreateNew, EditMusicBundle bundle, Action<bool> onEndEdit)
    {
        this.bundle = bundle;
        this.onEndEdit = onEndEdit;
        this.isCreateNew = isCreateNew;
        cancelButton.SetActive(!isCreateNew);

        string title = isCreateNew ? "기본 정보 입력" : "기본 정보 변경";
        windowText.text = $"{title}: {bundle.folder}";
        titleText.text = bundle.info.title;
        artistText.text = bundle.info.artist;
        bpmText.text = bundle.info.bpm.ToString();
        urlText.text = bundle.info.url;
        // An empty stored version is shown as 0.0, so the version check in OnConfirm passes unless
        // the user clears the field.
        if (string.IsNullOrEmpty(bundle.info.version))
        {
            versionText.text = "0.0";
        }
        else
        {
            versionText.text = bundle.info.version;
        }
        musicCategoryDropdown.value = (int)bundle.info.musicCategory;
        storyCategoryDropdown.value = (int)bundle.info.storyCategory + 1;
        meterDropdown.value = (int)bundle.info.beatMeter;
        panel.SetActive(true);
        system = EventSystem.current;
        titleText.Select();
        StartCoroutine(IEUpdate());
    }

    public void OnConfirm()
    {
        // Checks run in the order title, artist, BPM, version, then BPM value; only the first
        // failure is reported, and the URL is optional.
        if (string.IsNullOrEmpty(titleText.text))
        {
            Popup.Instance.Show("제목을 입력해주세요.");
        }
        else if (string.IsNullOrEmpty(artistText.text))
        {
            Popup.Instance.Show("가수를 입력해주세요.");
        }
        else if (string.IsNullOrEmpty(bpmText.text))
        {
            Popup.Instance.Show("BPM을 입력해주세요.");
        }
        else if (string.IsNullOrEmpty(versionText.text))
        {
            Popup.Instance.Show("노래가 추가되는 버전을 입력해주세요.");
        }
        else if (int.Parse(bpmText.text) <= 0)
        {
            // Reached when the BPM text parses to an integer of 0 or less, e.g. "0" or "-5"; "120"
            // goes on.
            Popup.Instance.Show("BPM은 0이하가 될 수 없습니다.");
        }
        else
        {
            if (!isCreateNew)
            {
                // Editing an existing bundle warns that the sheet data will be reset; button index
                // 0 applies, and any other choice closes without applying.
                Popup.Instance.Show("기본 정보 변경 시\n기존 시트 정보가 초기화 됩니다.", "변경", "취소", (index) =>
                {
                    if (index == 0)
                    {
                        ConfirmHandler(true);
                    }
                    else
                    {
                        ConfirmHandler(false);
                    }
                });
            }
            else
            {
                ConfirmHandler(true);
            }
        }
    }

    private void ConfirmHandler(bool isApply)
    {
        if (isApply)
        {
            bundle.info.title = titleText.text;
            bundle.info.artist = artistText.text;
            bundle.info.bpm = int.Parse(bpmText.text);
            bundle.info.url = urlText.text;
            bundle.info.version = versionText.text;
            // Length is stored as whole seconds, truncated: a 183.7-second clip stores 183.
            bundle.info.time = (int)bundle.audioClip.length;
            bundle.info.musicCategory = (MUSIC_CATEGORY)musicCategoryDropdown.value;
            bundle.info.storyCategory = (STORY_CATEGORY)storyCategoryDropdown.value - 1;
            bundle.info.beatMeter = (BEAT_METER)meterDropdown.value;
        }

        // The callback runs before the panel hides, with false when the user declined the
        // overwrite.
        onEndEdit?.Invoke(isApply);
        panel.SetActive(false);
    }

    public void OnCancel()
    {
        onEndEdit?.Invoke(false);
        panel.SetActive(false);
    }
}
