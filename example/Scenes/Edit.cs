// The Edit scene (the music-sheet editor) and the Cutter scene (cuts a time range out of every mode's sheet of a song).
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the editor under an inactive Canvas: audio, an EventSystem, the shared Music and
        /// SystemPopup, then the note generator, time slider, top menu, info panel, popup and
        /// title.
        /// </summary>
        public static void BuildEdit()
        {
            GameObject root = Make("Canvas");
            // While the root is inactive, components added below it get no Awake or OnEnable, so
            // none runs with a field still unset; the final SetActive(true) wakes them all at
            // once.
            root.SetActive(false);
            Transform r = root.transform;
            Audio(r);
            Add<EventSystem>(Make("EventSystem", r));
            MusicAndPopup(r);

            // Both note prefabs are built inactive by NotePrefab; notes go under a Notes object
            // 300 below the centre.
            Add<EditGenerator>(Make("EditGenerator", r),
                ("notePrefab", NotePrefab<EditNote>("Note", r)),
                ("longNotePrefab", NotePrefab<EditLongNote>("LongNote", r)),
                ("noteParent", Make("Notes", r, 0f, -300f).transform));

            // The slider's texts are legacy UI.Text rather than TMP, starting as 00:00:000 and
            // Play; the slider spans 1920 by 40 at y -500.
            Add<EditSliderUI>(Make("Slider", r, 0f, -500f, 1920f, 40f), ("timeText", UiText("Time", r, "00:00:000")), ("playButtonText", UiText("PlayButton", r, "Play")));

            GameObject blind = Label("TopBlind", r, "재생 중").gameObject;
            blind.SetActive(false);
            // File sits at x -100 with five items and Edit at x 100 with two; each label carries
            // its Alt shortcut.
            Add<TopMenu>(Make("TopMenu", r), ("topBlind", blind), ("menuContents", new[] {
                Menu(r, TOP_MENU.File, -100f, "노래 열기 (Alt+W)", "새 시트 (Alt+N)", "시트 열기 (Alt+O)", "저장 (Alt+S)", "다른 이름으로 저장 (Alt+Shift+S)"),
                Menu(r, TOP_MENU.Edit, 100f, "기본 정보 변경 (Alt+Q)", "노트 모두 지우기 (Alt+E)") }));

            GameObject info = Make("EditMusicInfo", r);
            GameObject panel = Make("InfoPanel", info.transform);
            // Row i sits at y = 200 - 60i inside the panel, so Title (0) is at 200 and Meter (7)
            // at -220.
            T Row<T>(string name, int i) where T : Component => Make(name, panel.transform, 0f, 200f - i * 60f).AddComponent<T>();
            // Meter is made first so its only options, 4/4 and 3/4, are in place before
            // EditMusicInfo gets it; the other dropdowns are passed empty.
            TMP_Dropdown meter = Row<TMP_Dropdown>("Meter", 7);
            meter.AddOptions(new List<string> { "4/4", "3/4" });
            Add<EditMusicInfo>(info, ("panel", panel), ("cancelButton", Label("InfoCancel", panel.transform, "취소").gameObject),
                ("windowText", Label("InfoWindow", panel.transform, "", 0f, 300f)),
                ("titleText", Row<TMP_InputField>("Title", 0)), ("artistText", Row<TMP_InputField>("Artist", 1)), ("bpmText", Row<TMP_InputField>("Bpm", 2)),
                ("urlText", Row<TMP_InputField>("Url", 3)), ("versionText", Row<TMP_InputField>("Version", 4)),
                ("musicCategoryDropdown", Row<TMP_Dropdown>("MusicCategory", 5)), ("storyCategoryDropdown", Row<TMP_Dropdown>("StoryCategory", 6)), ("meterDropdown", meter));

            GameObject popup = Make("Popup", r);
            GameObject popupPanel = Make("PopupPanel", popup.transform);
            // The panel starts hidden, so the popup shows nothing until opened.
            popupPanel.SetActive(false);
            Add<Popup>(popup, ("panel", popupPanel), ("messageText", Label("PopupMessage", popupPanel.transform)),
                ("yesText", Label("PopupYes", popupPanel.transform)), ("noText", Label("PopupNo", popupPanel.transform)));

            Add<EditInfoUI>(Make("EditInfoUI", r), ("titleText", Label("EditorTitle", r, "노래를 열어주세요.", 0f, 500f)));
            root.SetActive(true);
        }

        /// <summary>
        /// Builds the cutter: the shared Music and SystemPopup plus a SheetCutter whose folder,
        /// file and millisecond range come from CUTTER_FOLDER, CUTTER_FILE, CUTTER_START and
        /// CUTTER_END.
        /// </summary>
        public static void BuildCutter()
        {
            GameObject root = Make("Canvas");
            root.SetActive(false);
            MusicAndPopup(root.transform);
            // An unset variable reads as 0; values parse with the invariant culture, so
            // CUTTER_START=1500.5 gives 1500.5 on any locale, and non-numeric text throws
            // FormatException.
            double Ms(string name) => double.Parse(Environment.GetEnvironmentVariable(name) ?? "0", CultureInfo.InvariantCulture);
            // An unset CUTTER_FOLDER or CUTTER_FILE passes null.
            Add<SheetCutter>(Make("SheetCutter", root.transform),
                ("folderName", Environment.GetEnvironmentVariable("CUTTER_FOLDER")), ("fileName", Environment.GetEnvironmentVariable("CUTTER_FILE")),
                ("startMiliSec", Ms("CUTTER_START")), ("endMiliSec", Ms("CUTTER_END")));
            root.SetActive(true);
        }

        /// <summary>
        /// Shared by editor and cutter: Music gets an AudioSource on its own object, and the
        /// SystemPopup panel starts hidden.
        /// </summary>
        private static void MusicAndPopup(Transform root)
        {
            GameObject music = Make("Music", root);
            Add<Music>(music, ("source", music.AddComponent<AudioSource>()));

            GameObject popup = Make("SystemPopup", root);
            GameObject panel = Make("SystemPopupPanel", popup.transform);
            panel.SetActive(false);
            Add<SystemPopup>(popup, ("panel", panel), ("messageText", Label("SystemMessage", panel.transform)));
        }

        private static Text UiText(string name, Transform parent, string text)
        {
            Text label = Make(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>An inactive note prefab: its image, raycast group, set/remove animation and hit-point prefab (a long note also has its tail).</summary>
        private static T NotePrefab<T>(string name, Transform parent) where T : EditNote
        {
            GameObject note = Make(name, parent);
            note.SetActive(false);
            // Clips runs before Add so the Animation it leaves on the note is there for
            // GetComponent to fill anim.
            Clips(note, ("Note_Set", 0.2f, null), ("Note_Remove", 0.2f, "OnDestroyNote"));
            // The hit-point prefab is a sibling under parent, not a child of the note.
            T edit = Add<T>(note, ("image", note.AddComponent<Image>()), ("group", note.AddComponent<CanvasGroup>()), ("anim", note.GetComponent<Animation>()),
                ("hitPointPrefab", Picture(name + "HitPoint", parent)));
            // Only a long note gets tailRect, a child of the note itself.
            if (edit is EditLongNote)
                Set(edit, "tailRect", Make(name + "Tail", note.transform).transform);
            return edit;
        }

        /// <summary>A top menu title and its open content of elements; the content holds the mouse (at 0, 0) so it stays open.</summary>
        private static TopMenuContent Menu(Transform parent, TOP_MENU menu, float x, params string[] items)
        {
            TMP_Text title = Label(menu + "Menu", parent, menu.ToString(), x, 0f);
            // Content is 400 by 400, 150 below its title; item i sits at y = 150 - 50i, so File's
            // five items fall at 150, 100, 50, 0 and -50.
            GameObject content = Make(menu.ToString(), parent, x, -150f, 400f, 400f);
            for (int i = 0; i < items.Length; i++)
            {
                GameObject element = Label($"{menu}_{i}", content.transform, items[i], 0f, 150f - i * 50f).gameObject;
                Add<TopMenuElement>(element, ("selectedImage", Picture($"{menu}_{i}Selected", element.transform)));
            }
            return Add<TopMenuContent>(content, ("menu", menu), ("menuRect", title.transform), ("contentRect", content.transform));
        }
    }
}
