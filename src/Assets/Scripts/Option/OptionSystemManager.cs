/*
 * Asks for confirmation. On the first button it deletes the saved story data and recreates the
 * story bundle under the same key and file name.
 */
using UnityEngine;

public class OptionSystemManager : MenuWindow
{
    [SerializeField] private Popup popup = null;

    public void OnSystemRemoved() => popup.Show("<경고>\n데이터 파일을 삭제할까요?", "예", "아니오", (index) =>
    {
        if (index != 0) return;
        PlayerPrefs.DeleteKey(Paths.KEY_SAVE_STORY);
        BundlePackage.storyBundle.Init(Paths.KEY_SAVE_STORY, "Story.wak");
    });
}
