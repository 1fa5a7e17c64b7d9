// The Hub scene: the closet's option buttons and the hit-sound and skin selectors in one keyboard window.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Order sets both position and button order: option i sits at y = 300 - 100i, so Mode is
        /// at 300 and Character at -100.
        /// </summary>
        private static readonly (CLOSET_OPTION type, string name)[] closetOptions =
        {
            (CLOSET_OPTION.MODE, "Mode"), (CLOSET_OPTION.PATTERN, "Pattern"), (CLOSET_OPTION.RATE, "Rate"),
            (CLOSET_OPTION.CIRCLE_NOTE, "CircleNote"), (CLOSET_OPTION.CHARACTER, "Character"),
        };

        /// <summary>
        /// Builds the closet window: five option buttons, then the hit-sound and skin selectors,
        /// all held by one MenuWindow, with a gear preview 600 to the right.
        /// </summary>
        public static void BuildHub()
        {
            GameObject root = Make("Canvas");
            root.SetActive(false);
            Audio(root.transform);
            Resources();

            // The one preview is shared by each option button's arrow event and the skin selector.
            GameObject previewObject = Make("GearPreview", root.transform, 600f);
            GearPreview preview = Add<GearPreview>(previewObject,
                ("gearImage", Picture("Gear", previewObject.transform)),
                ("characterImage", Picture("Character", previewObject.transform)),
                ("brightnessImage", Picture("GearBrightness", previewObject.transform)),
                ("gearTransform", previewObject.transform));

            GameObject window = Make("ClosetWindow", root.transform);
            var buttons = closetOptions.Select((option, i) =>
            {
                GameObject button = Make(option.name, window.transform, 0f, 300f - i * 100f);
                // Cast to UIButton so the list can also take the two selectors; onMoveArow calls
                // the preview's OnUpdateCharacterShow.
                return (UIButton)Add<ClosetButton>(button,
                    ("type", option.type),
                    ("optionText", Label(option.name + "Text", button.transform)),
                    ("leftArrow", Picture(option.name + "Left", button.transform, -200f)),
                    ("rightArrow", Picture(option.name + "Right", button.transform, 200f)),
                    ("onMoveArow", Event(preview.OnUpdateCharacterShow)));
            }).ToList();

            // Range(-1, 7) gives the seven values -1 to 5 and Range(-1, 9) the nine values -1 to
            // 7, each named by ToString; the hit row is at y -200, the skin row at -350.
            buttons.Add(GearSelector<ClosetGearHit>("Hit", window.transform, -200f, Enumerable.Range(-1, 7).Select(i => ((SE_HIT)i).ToString())));
            UIButton skin = GearSelector<ClosetGearSkin>("Skin", window.transform, -350f, Enumerable.Range(-1, 9).Select(i => ((SKIN_MEMBER)i).ToString()));
            // Only the skin selector is given the preview.
            Set(skin, "preview", preview);
            buttons.Add(skin);

            // The seven buttons are the five options, then Hit, then Skin.
            MenuWindow menu = Add<MenuWindow>(window, ("buttons", buttons.ToArray()));
            // Closing saves the closet first, then force-closes the window.
            Set(menu, "onClose", Event(() => BundlePackage.closet.Save(), menu.OnCloseForce));
            root.SetActive(true);
        }

        /// <summary>A row of item icons (120 apart) of which the 500-wide view shows four; each icon shows its name and, when on, its state.</summary>
        private static UIButton GearSelector<T>(string name, Transform parent, float y, System.Collections.Generic.IEnumerable<string> items) where T : ClosetGearManager
        {
            GameObject selector = Make(name, parent, 0f, y, 500f, 120f);
            GameObject icons = Make(name + "Icons", selector.transform);
            ClosetGearButton[] buttons = items.Select((item, i) =>
            {
                // Icon i is at x = -180 + 120i, so seven hit icons run from -180 to 540; the
                // layout group's spacing of 20 between 100-wide icons keeps the same 120 step.
                GameObject icon = Make($"{name}_{item}", icons.transform, -180f + i * 120f, 0f, 100f, 100f);
                Label($"{name}_{item}Name", icon.transform, item);
                return Add<ClosetGearButton>(icon,
                    ("selectedPanel", Panel(Label($"{name}_{item}Selected", icon.transform, "선택"))),
                    ("lockedPanel", Panel(Label($"{name}_{item}Locked", icon.transform, "잠김"))),
                    ("equipPanel", Panel(Label($"{name}_{item}Equip", icon.transform, "장착"))));
            }).ToArray();

            GameObject cursor = Panel(Label(name + "Cursor", selector.transform, ">"));
            // Returned as UIButton, so T, a ClosetGearManager, is also a UIButton; the arrows at
            // ±300 sit outside the 500-wide view.
            return Add<T>(selector,
                ("cursorPanel", cursor),
                ("leftArrow", Picture(name + "Left", selector.transform, -300f)),
                ("rightArrow", Picture(name + "Right", selector.transform, 300f)),
                ("buttons", buttons),
                ("myRect", (RectTransform)selector.transform),
                ("iconRect", (RectTransform)icons.transform),
                ("iconGroup", Add<HorizontalLayoutGroup>(icons, ("spacing", 20f))));
        }

        /// <summary>
        /// Hides the content's object and returns it, for panels that start closed.
        /// </summary>
        private static GameObject Panel(Component content)
        {
            content.gameObject.SetActive(false);
            return content.gameObject;
        }
    }
}
