/*
 * Routes the editor's top menu into FileMenu and EditMenu by index, whether the choice comes from
 * a mouse selection or an Alt shortcut. A blind object is shown while music plays and hidden on
 * pause or stop.
 */
using UnityEngine;

public class TopMenu : Singleton<TopMenu>
{
    [SerializeField]
    private GameObject topBlind;
    [SerializeField]
    private TopMenuContent[] menuContents;


    private void Start()
    {
        Music.Instance.onPlayMusic += () =>
        {
            topBlind.SetActive(true);
        };
        Music.Instance.onPauseMusic += () =>
        {
            topBlind.SetActive(false);
        };
        Music.Instance.onStopMusic += () =>
        {
            topBlind.SetActive(false);
        };

        foreach (var m in menuContents)
        {
            m.onSelectedMenu += OnSelectMenu;
        }
    }



    private void Update()
    {
        // Shortcuts work only with Left Alt held, music loaded, playback stopped and no window
        // showing.
        if (Input.GetKey(KeyCode.LeftAlt) && Music.Instance.isSetMusic && !Music.Instance.isPlaying && !Windows.isShowing)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                FileMenu(0);
            }
            else if (Input.GetKeyDown(KeyCode.N))
            {
                FileMenu(1);
            }
            else if (Input.GetKeyDown(KeyCode.O))
            {
                FileMenu(2);
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                // Alt+S saves (index 3); with Left Shift also held it calls AnotherSaveSheet
                // (index 4).
                bool shift = Input.GetKey(KeyCode.LeftShift);
                FileMenu(shift ? 4 : 3);
            }
            else if (Input.GetKeyDown(KeyCode.Q))
            {
                EditMenu(0);
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                EditMenu(1);
            }
        }
    }

    /// <summary>
    /// Handles the event of every TopMenuContent, so a clicked element index runs the same action
    /// as the matching shortcut.
    /// </summary>
    private void OnSelectMenu(TOP_MENU menu, int index)
    {
        switch (menu)
        {
            case TOP_MENU.File:
                FileMenu(index);
                break;
            case TOP_MENU.Edit:
                EditMenu(index);
                break;
        }
    }

    /// <summary>
    /// Indices: 0 OnSelectMusic, 1 new sheet, 2 load, 3 save, 4 AnotherSaveSheet; any other index
    /// does nothing.
    /// </summary>
    private void FileMenu(int index)
    {
        switch (index)
        {
            case 0:
                EditGenerator.Instance.OnSelectMusic(true);
                break;
            case 1:
                EditGenerator.Instance.bundle.CreateNewSheet();
                break;
            case 2:
                EditGenerator.Instance.bundle.LoadSheet();
                break;
            case 3:
                EditGenerator.Instance.bundle.SaveSheet();
                break;
            case 4:
                EditGenerator.Instance.bundle.AnotherSaveSheet();
                break;
        }
    }

    /// <summary>
    /// Index 0 calls ChangeMusicInfo(false), 1 clears every note; any other index does nothing.
    /// </summary>
    private void EditMenu(int index)
    {
        switch (index)
        {
            case 0:
                EditGenerator.Instance.bundle.ChangeMusicInfo(false);
                break;
            case 1:
                EditGenerator.Instance.ClearAllNote();
                break;
        }
    }
}
