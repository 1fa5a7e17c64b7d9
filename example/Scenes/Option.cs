// The Option scene (loaded additively by Option.Show) and OptionHost, the handler side of any scene type (Main has its own).
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Audio and an OptionHandler whose open and close events show in "Pause".</summary>
        public static void OptionHost(Option.SCENE type)
        {
            GameObject root = Make("Host");
            root.SetActive(false);
            Audio(root.transform);
            TMP_Text pause = Label("Pause", root.transform);
            // Each close command, such as continue or goTitle, replaces the Pause text, and
            // opening sets it to 옵션, so Pause shows the last of these.
            var onClose = new UnityEvent<string>();
            onClose.AddListener(command => pause.text = command);
            Add<OptionHandler>(Make("OptionHandler", root.transform), ("optionType", type), ("onOpenPause", Event(() => pause.text = "옵션")), ("onClosePause", onClose));
            root.SetActive(true);
        }

        /// <summary>
        /// Builds the option overlay under an inactive root: a menu and four windows (display,
        /// gear, keys, system), setting fields that need later objects at the end.
        /// </summary>
        public static void BuildOption()
        {
            GameObject root = Make("Option");
            root.SetActive(false);
            Resources();
            // Show and close clips of 0.3 s each; the close clip calls OnClose.
            Clips(root, ("Option_Show", 0.3f, null), ("Option_Close", 0.3f, "OnClose"));
            // Added bare: optionSpeed and windows are set further down, once their objects exist.
            Option option = Add<Option>(root);
            GameObject menu = Make("OptionMenu", root.transform);

            Transform w = Make("DisplayWindow", root.transform).transform;
            // The three display choices stack at y 0, -100 and -200.
            MenuWindow display = Window(Add<MenuWindow>(w.gameObject), Choice<OptionDisplay>("Display", w, ("type", OptionDisplay.DISPLAY_SETTING.Display)),
                Choice<OptionDisplay>("Resolution", w, ("type", OptionDisplay.DISPLAY_SETTING.Resolution)), Choice<OptionRefreshRate>("RefreshRate", w));

            w = Make("GearWindow", root.transform).transform;
            Transform preview = Make("GearPreview", w).transform;
            // OptionGear is itself a MenuWindow, since Window accepts it; its preview is a child
            // of the gear window.
            OptionGear gear = Add<OptionGear>(w.gameObject, ("backImage", Picture("Thumbnail", w)), ("videoImage", Make("VideoImage", w).AddComponent<RawImage>()),
                ("backBrightnessImage", Picture("BackBrightness", w)), ("optionPanel", Make("GearPanel", w).transform),
                ("gearPreview", Add<GearPreview>(preview.gameObject, ("gearImage", Picture("Gear", preview)), ("characterImage", Picture("Character", preview)),
                    ("brightnessImage", Picture("GearBrightness", preview)), ("gearTransform", preview))));
            // Changing Video or GearPosition calls the gear window's matching update.
            Window(gear, Choice<OptionGameSetting>("Video", w, ("type", OptionGameSetting.GAME_SETTING.Video), ("onChangeSettings", Event(gear.OnUpdateVideoShow))),
                Choice<OptionGameSetting>("GearPosition", w, ("type", OptionGameSetting.GAME_SETTING.GearPosition), ("onChangeSettings", Event(gear.OnUpdateGearPosition))));

            w = Make("KeyWindow", root.transform).transform;
            OptionKeyManager keys = Add<OptionKeyManager>(w.gameObject, ("popupAnim", Clips(Make("KeyPopup", w), ("PopupSideOpen", 0.2f, null), ("PopupSideClose", 0.2f, null))));
            // Each key button closes over its own i, so Key2's submit calls OnChangeKey(2); key i
            // sits at y -100i.
            OptionKey[] keyButtons = Enumerable.Range(0, 4).Select(i =>
            {
                TMP_Text text = Label($"Key{i}Text", Make("Key" + i, w, 0f, -100f * i).transform);
                return Add<OptionKey>(text.transform.parent.gameObject, ("keyPanelRect", text.transform.parent), ("keyTextRect", text.transform), ("keyText", text), ("onSubmit", Event(() => keys.OnChangeKey(i))));
            }).ToArray();
            // The same array serves as the window's buttons and the manager's keys.
            Set(Window(keys, keyButtons), "keys", keyButtons);

            w = Make("SystemWindow", root.transform).transform;
            GameObject panel = Make("PopupPanel", w);
            panel.SetActive(false);
            // The Popup component lives on OptionPopup under the root, but its panel is inside
            // SystemWindow and starts hidden.
            OptionSystemManager system = Add<OptionSystemManager>(w.gameObject, ("popup", Add<Popup>(Make("OptionPopup", root.transform), ("panel", panel),
                ("messageText", Label("PopupMessage", panel.transform)), ("yesText", Label("PopupYes", panel.transform)), ("noText", Label("PopupNo", panel.transform)))));
            Window(system, Choice<UIButton>("데이터 삭제", w, ("onSubmit", Event(system.OnSystemRemoved))));

            GameObject speed = Make("OptionSpeed", root.transform);
            Set(option, "optionSpeed", Add<OptionSpeed>(speed, ("group", speed.AddComponent<CanvasGroup>()), ("speedText", Label("SpeedText", speed.transform))));

            // Command adds a button to the menu, open shows a window, and close passes a command
            // string to OnCloseOption.
            UIButton Command(string text, UnityAction onSubmit) => Choice<UIButton>(text, menu.transform, ("onSubmit", Event(onSubmit)));
            UIButton open(MenuWindow window, string text) => Command(text, () => window.gameObject.SetActive(true));
            UIButton close(string command, string text) => Command(text, () => option.OnCloseOption(command));
            // Indices used below: 0 continue, 1 display, 2 game, 3 keys, 4 system, 5 timming, 6
            // goTitle, 7 exitGame.
            UIButton[] b = { close("continue", "계속하기"), open(display, "화면"), open(gear, "게임"), open(keys, "키 설정"), open(system, "시스템"),
                close("timming", "싱크 조절"), close("goTitle", "타이틀로"), close("exitGame", "게임 종료") };
            // TypeButton is a non-public nested type of OptionMenu, so it is created and filled
            // through reflection.
            object Menu(Option.SCENE type, params int[] index)
            {
                object buttons = Activator.CreateInstance(typeof(OptionMenu).GetNestedType("TypeButton", BindingFlags.NonPublic));
                Set(buttons, "type", type);
                Set(buttons, "buttons", index.Select(i => b[i]).ToArray());
                return buttons;
            }
            // Main shows every button but continue; Game shows continue, game, keys, display,
            // system and goTitle in that order; Editor shows display, keys and exitGame. The menu
            // is first in windows.
            Set(option, "windows", new[] { Add<OptionMenu>(menu, ("buttons", b), ("onClose", Event(() => option.OnCloseOption("continue"))), ("typeButtons",
                new[] { Menu(Option.SCENE.Main, 1, 2, 3, 4, 5, 6, 7), Menu(Option.SCENE.Game, 0, 2, 3, 1, 4, 6), Menu(Option.SCENE.Editor, 1, 3, 7) })), display, gear, keys, system });
            root.SetActive(true);
        }

        /// <summary>A window of buttons; Escape closes it, back to the menu.</summary>
        private static MenuWindow Window(MenuWindow window, params UIButton[] buttons)
        {
            Set(window, "buttons", buttons);
            Set(window, "onClose", Event(window.OnCloseForce));
            return window;
        }

        /// <summary>A button under the last one, its text "&lt;name&gt;Text" (the value, for a setting).</summary>
        private static T Choice<T>(string name, Transform window, params (string, object)[] fields) where T : UIButton
        {
            // childCount is read before Make adds the new object, so the first button lands at y 0
            // and the second at -100.
            TMP_Text text = Label(name + "Text", Make(name, window, 0f, -100f * window.childCount).transform, name);
            T choice = Add<T>(text.transform.parent.gameObject, fields);
            // The label also goes into T's first non-public TMP_Text[] instance field; GetFields
            // skips private fields declared on a base class, and with no match nothing is set.
            typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(field => field.FieldType == typeof(TMP_Text[]))?.SetValue(choice, new[] { text });
            return choice;
        }
    }
}
