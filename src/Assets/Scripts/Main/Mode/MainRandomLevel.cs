/*
 * Shows the closet's random-level range as a row of toggles and saves the closet whenever the
 * window is disabled. MainRandomButton reaches this window through the static Instance, which is
 * set by the first instance that gets enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainRandomLevel : MenuWindow
{
    [Header("Random")]
    [SerializeField] private Toggle[] levelToggles = null;

    public static MainRandomLevel Instance { get; private set; }
    protected void Start() => otherCloseKeys = new KeyCode[] { KeyCode.Return };

    protected void OnEnable()
    {
        if (Instance == null) Instance = this;
        base.OnEnable();
        Windows.OpenWindow(gameObject);
        UpdateRandomLevel();
    }

    protected void OnDisable()
    {
        Windows.CloseWindow(gameObject);
        BundlePackage.closet.Save();
    }

    public void UpdateRandomLevel()
    {
        for (int i = 0; i < levelToggles.Length; i++)
        {
            int index = i + 1;
            // Toggle i stands for level i + 1 and is on when that level lies inside min..max
            // inclusive. For example, min 2 and max 5 turn on toggles 1 to 4.
            levelToggles[i].isOn = BundlePackage.closet.randomLevelMin <= index && !(index > BundlePackage.closet.randomLevelMax);
        }
    }

    public void ClosePanel() => OnCloseForce();
}
