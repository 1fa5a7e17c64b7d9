/*
 * Per-scene listener that opens the option menu on Escape, or in Game and Timming scenes when the
 * application loses focus. It passes the close command on to onClosePause. A half-second input
 * delay at start and after most closes stops the menu from reopening at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class OptionHandler : Singleton<OptionHandler>
{
    [SerializeField] private Option.SCENE optionType = Option.SCENE.Main;
    [SerializeField] private UnityEvent onOpenPause = null;
    [SerializeField] private UnityEvent<string> onClosePause = null;

    private const float INPUT_DELAY = 0.5f;
    private float inputDelay;
    private bool isPauseScene;
    /// <summary>
    /// Static, so one lock is shared by every handler; each Awake resets it.
    /// </summary>
    private static bool isLock;

    private void Awake()
    {
        base.Awake();
        isLock = false;
    }

    private void Start()
    {
        isPauseScene = optionType == Option.SCENE.Game || optionType == Option.SCENE.Timming;
        inputDelay = INPUT_DELAY;
    }

    private void Update()
    {
        if (Windows.isShowing || isLock) return;
        // Counts the delay down to zero, and ignores input while any delay remains.
        if ((inputDelay = Mathf.Clamp(inputDelay - Time.deltaTime, 0f, INPUT_DELAY)) > 0f) return;

        if ((!Application.isFocused && isPauseScene) || Input.GetKeyDown(KeyCode.Escape))
            OpenOption();
    }

    private void OpenOption()
    {
        if (Option.Show(optionType, CloseOption))
            onOpenPause?.Invoke();
    }

    private void CloseOption(string command)
    {
        try
        {
            // The callback can arrive after this handler is destroyed. Unity's null check on
            // gameObject ends the call in that case, and a thrown exception also ends it.
            if (gameObject == null) return;
        }
        catch { return; }

        // "continue" skips the delay.
        if (command != "continue")
            inputDelay = INPUT_DELAY;

        onClosePause?.Invoke(command);
    }

    public static void SwitchLock(bool isLock) => OptionHandler.isLock = isLock;
}
