/*
 * Option menu that lives in its own "Option" scene, loaded additively. Show opens it only when no
 * menu is open, and stores the caller's scene type and close callback in static fields. OnEnable
 * plays the show animation and starts on the first window. OnCloseOption records the chosen
 * command and plays the close animation. OnClose unloads the scene, and OnDestroy then hands the
 * command to the callback and allows the next Show.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Option : MonoBehaviour
{
    public static SCENE scene { get; private set; }
    private static Action<string> onCloseOption;

    [SerializeField] private MenuWindow[] windows = null;
    [SerializeField] private OptionSpeed optionSpeed = null;

    private Animation anim;
    public static Option Instance { get; private set; }
    private static bool isOpenOption;

    private string command;
    private bool isClosing;

    protected void OnEnable()
    {
        Instance = this;
        Windows.OpenWindow(gameObject);
        AudioManager.Instance.PlaySe(AudioManager.SE.OpenOption, true);

        anim = GetComponent<Animation>();
        anim.Play("Option_Show");

        // The speed display is shown only in the Game and Story scenes.
        optionSpeed.gameObject.SetActive(scene == SCENE.Game || scene == SCENE.Story);

        foreach(MenuWindow window in windows)
            window.gameObject.SetActive(false);

        windows[0].gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        onCloseOption?.Invoke(command);
        Windows.CloseWindow(gameObject);
        isOpenOption = false;
    }

    public void OnCloseOption(string command)
    {
        // Ignores further close requests while the close animation plays.
        if (isClosing) return;

        this.command = command;
        isClosing = true;

        foreach (MenuWindow window in windows)
            window.OnClosingAllPanel();

        anim.Play("Option_Close");
    }

    public void OnClose() => SceneManager.UnloadSceneAsync("Option");

    public static bool Show(SCENE scene, Action<string> onCloseOption)
    {
        // Returns false when a menu is already open, so callers can tell whether it opened.
        if (isOpenOption) return false;

        Option.scene = scene;
        Option.onCloseOption = onCloseOption;
        isOpenOption = true;

        SceneManager.LoadSceneAsync("Option", LoadSceneMode.Additive);
        return true;
    }

    public enum SCENE
    {
        Title,
        Main,
        Game,
        Story,
        Editor,
        Timming
    }
}
