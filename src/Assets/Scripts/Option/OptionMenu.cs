/*
 * Option menu whose set of usable buttons depends on the scene that opened it.
 */
using System.Linq;
using UnityEngine;

public class OptionMenu : MenuWindow
{
    [System.Serializable] private class TypeButton
    {
        public Option.SCENE type;
        public UIButton[] buttons;
    }

    [SerializeField] private TypeButton[] typeButtons = null;

    protected override void InitButton(bool isActiveOnly)
    {
        foreach (var button in buttons)
            button.SwitchEnable(false);

        // First throws if no TypeButton entry matches Option.scene, so each scene that opens the
        // menu needs an entry.
        UIButton[] availables = typeButtons.Where(t => t.type == Option.scene).First().buttons;

        for(int i = 0; i < availables.Length; i++)
        {
            availables[i].SwitchEnable(true);
            // Moving each enabled button to the end puts them after the disabled ones, in the
            // order they are listed.
            availables[i].transform.SetAsLastSibling();
        }

        base.InitButton(true);
    }
}
