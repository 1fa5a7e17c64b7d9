// The Main scene (the music-select page: random level range, sort window, music info, rank, mode toggle, option handler)
// and the Loading scene (the slideshow of pictures and tips).
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the music-select page under an inactive Canvas, wiring events that refer back to
        /// their own components only after those components exist.
        /// </summary>
        public static void BuildMain()
        {
            GameObject root = Make("Canvas");
            root.SetActive(false);
            Audio(root.transform);

            GameObject select = Make("MusicSelect", root.transform), info = Make("MusicInfo", select.transform);
            // The select root gets the music info, a preview VideoPlayer, a one-second ScreenMask
            // clip calling OnLoading, a speed text starting at X1.0 and the scene name Main.
            MusicSelectRoot selectRoot = Add<MusicSelectRoot>(select,
                ("musicInfo", Add<MainMusicInfo>(info, ("titleText", Label("MusicTitle", info.transform)), ("artistText", Label("MusicArtist", info.transform)), ("bpmText", Label("MusicBpm", info.transform)))),
                ("previewVideo", Make("PreviewVideo", select.transform).AddComponent<VideoPlayer>()),
                ("screenMaskAnim", Clips(select, ("ScreenMask", 1f, "OnLoading"))),
                ("speedText", Label("SpeedText", select.transform, "현재 배속 : X1.0")),
                ("sceneName", "Main"));
            // Built by hand as a string event so the command chosen when the option closes reaches
            // the select root's OnCloseOption.
            var onClosePause = new UnityEvent<string>();
            onClosePause.AddListener(selectRoot.OnCloseOption);
            Add<OptionHandler>(Make("OptionHandler", root.transform), ("optionType", Option.SCENE.Main), ("onClosePause", onClosePause));

            GameObject rank = Make("RecordRank", root.transform);
            // Sprites are loaded as rank_B, rank_A, rank_S and rank_Kagae, in that order.
            Add<MainRecordRank>(rank, ("rankSprites", new[] { "B", "A", "S", "Kagae" }.Select(name => Art("rank_" + name)).ToArray()),
                ("emptyImage", Picture("RankEmpty", rank.transform)), ("rankImage", Picture("Rank", rank.transform)), ("fullComboImage", Picture("FullCombo", rank.transform)));
            GameObject mode = Make("ModeToggle", root.transform);
            // The Toggle sits on the ModeToggle object itself, with separate on and off pictures.
            Add<ModeToggle>(mode, ("toggle", mode.AddComponent<Toggle>()), ("onSpriteRenderer", Picture("ModeOn", mode.transform)), ("offSpriteRenderer", Picture("ModeOff", mode.transform)));

            GameObject fader = Make("Fader", root.transform), loadingFader = Make("LoadingFader", root.transform);
            Add<Fader>(fader, ("fadeImage", Picture("FadeImage", fader.transform)));
            Add<LoadingFader>(loadingFader, ("fadeImage", Picture("LoadingFadeImage", loadingFader.transform)));
            // Panel hides each new panel object, so the loading panel and both popup panels start
            // closed.
            GameObject loading = Make("MainLoading", root.transform), loadingPanel = Panel(Make("LoadingPanel", loading.transform).transform);
            Add<MainLoading>(loading, ("loadingPanel", loadingPanel), ("titleText", Label("LoadingTitle", loadingPanel.transform)));
            GameObject popup = Make("Popup", root.transform), popupPanel = Panel(Make("PopupPanel", popup.transform).transform);
            Add<Popup>(popup, ("panel", popupPanel), ("messageText", Label("PopupMessage", popupPanel.transform)),
                ("yesText", Label("PopupYes", popupPanel.transform)), ("noText", Label("PopupNo", popupPanel.transform)));
            GameObject system = Make("SystemPopup", root.transform), systemPanel = Panel(Make("SystemPanel", system.transform).transform);
            Add<SystemPopup>(system, ("panel", systemPanel), ("messageText", Label("SystemMessage", systemPanel.transform)));

            GameObject random = Make("RandomLevel", root.transform);
            // Twenty toggles Level1 to Level20, and two buttons whose type is their index: Min 0,
            // Max 1.
            MainRandomLevel level = Add<MainRandomLevel>(random,
                ("levelToggles", Enumerable.Range(1, 20).Select(i => Make("Level" + i, random.transform).AddComponent<Toggle>()).ToArray()),
                ("buttons", new[] { "Min", "Max" }.Select((name, i) => Add<MainRandomButton>(Make(name, random.transform), ("type", i))).ToArray()));
            // onClose is set after Add because its event needs level itself.
            Set(level, "onClose", Event(level.ClosePanel));
            // The random-level window stays hidden when the Canvas activates; only
            // RandomLevelButton's submit shows it.
            random.SetActive(false);
            Add<UIButton>(Make("RandomLevelButton", root.transform), ("onSubmit", Event(() => random.SetActive(true))));

            GameObject sort = Make("Sort", root.transform);
            // Three sort buttons, one per SORTER value 0 to 2, each with a single title text; the
            // close clip lasts 0.3 s and calls OnEndCloseAnim.
            MainSort sorter = Add<MainSort>(sort, ("orderText", Label("SortOrder", sort.transform)), ("anim", Clips(sort, ("CloseSortPanel", 0.3f, "OnEndCloseAnim"))),
                ("buttons", Enumerable.Range(0, 3).Select(i =>
                {
                    GameObject button = Make("Sort" + (SORTER)i, sort.transform);
                    return Add<MainSortButton>(button, ("titleTexts", new[] { Label(button.name + "Text", button.transform) }));
                }).ToArray()));
            // Set after Add for the same reason as the level's onClose; the sort window then
            // starts hidden.
            Set(sorter, "onClose", Event(sorter.Close));
            sort.SetActive(false);
            // Opens the sort window with a callback logging the current sort type, the order
            // (ascending when SortOrder is true) and whether it was applied.
            Add<UIButton>(Make("SortButton", root.transform), ("onSubmit", Event(() => sorter.Open(applied =>
                Debug.Log($"정렬 {Setting.Instance.SortType.ToText()} {(Setting.Instance.SortOrder ? "오름차순" : "내림차순")} 적용 {applied}")))));
            RecordUploader(root.transform);

            root.SetActive(true);
        }

        /// <summary>
        /// Builds the loading slideshow: front and back images and tips, the pictures loading_1 to
        /// loading_4 and four tips.
        /// </summary>
        public static void BuildLoading()
        {
            GameObject root = Make("Canvas");
            root.SetActive(false);
            GameObject back = Make("RandomBack", root.transform);
            Add<RandomBack>(back,
                ("imageFront", Picture("ImageFront", back.transform)), ("imageBack", Picture("ImageBack", back.transform)),
                ("sprites", Enumerable.Range(1, 4).Select(i => Art("loading_" + i)).ToArray()),
                ("textFront", Label("TipFront", back.transform)), ("textBack", Label("TipBack", back.transform)),
                ("tips", new[] { "Escape를 누르면 옵션을 열 수 있습니다.", "정렬 창에서 Shift를 누르면 순서가 바뀝니다.",
                    "싱크가 맞지 않으면 싱크 조절 룸을 이용해 보세요.", "옷장에서 타격음과 스킨을 바꿀 수 있습니다." }));
            root.SetActive(true);
        }
    }
}
