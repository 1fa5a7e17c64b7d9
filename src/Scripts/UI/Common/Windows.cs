using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 열려있는 창 목록. 창이 열려 있는 동안 옵션 열기와 에디터 단축키가 막힙니다.
/// </summary>
public static class Windows
{
    private static List<GameObject> windows = new List<GameObject>();

    public static bool isShowing
    {
        get
        {
            windows.RemoveAll(window => window == null);
            return windows.Count > 0;
        }
    }

    public static void OpenWindow(GameObject window)
    {
        if (!windows.Contains(window))
            windows.Add(window);
    }

    public static void CloseWindow(GameObject window)
    {
        windows.Remove(window);
    }
}
