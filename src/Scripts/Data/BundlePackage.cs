/*
 * Keeps one lazily made instance of each save bundle in static fields. The first read creates the
 * bundle and calls Init with its PlayerPrefs key and file name, and later reads reuse it. Closet
 * and user record return the bundle's value, while story returns the bundle itself.
 */
using System;
using UnityEngine;

/// <summary>
/// 저장 파일의 값이 바뀌면 저장하고, 다시 읽을 수 있도록 저장 함수를 등록받습니다.
/// </summary>
public interface IBundle
{
    void RegisterEvent(Action onSave, Action onLoad);
}

public class StoryBundle : SaveBundle<StorySaveData>
{
}

public class UserRecordBundle : SaveBundle<Lordetra.UserRecord>
{
}

/// <summary>
/// 저장 파일들을 처음 쓸 때 PlayerPrefs에서 불러옵니다. 이전 버전의 세이브 파일이 있으면 옮깁니다.
/// </summary>
public static class BundlePackage
{
    private static ClosetBundle closetBundle;
    private static StoryBundle story;
    private static UserRecordBundle userRecordBundle;
    private static Archivement archivementValue;

    public static Closet closet
    {
        get
        {
            // Unity's == also treats a destroyed ScriptableObject as null, so a destroyed bundle
            // is made again on the next read.
            if (closetBundle == null)
            {
                closetBundle = ScriptableObject.CreateInstance<ClosetBundle>();
                closetBundle.Init(Paths.KEY_SAVE_CLOSET, "Closet.wak");
            }
            return closetBundle.value;
        }
    }

    public static StoryBundle storyBundle
    {
        get
        {
            if (story == null)
            {
                story = ScriptableObject.CreateInstance<StoryBundle>();
                story.Init(Paths.KEY_SAVE_STORY, "Story.wak");
            }
            return story;
        }
    }

    public static Lordetra.UserRecord userRecord
    {
        get
        {
            if (userRecordBundle == null)
            {
                userRecordBundle = ScriptableObject.CreateInstance<UserRecordBundle>();
                userRecordBundle.Init(Paths.KEY_SAVE_RECORD, "Record.wak");
            }
            return userRecordBundle.value;
        }
    }

    public static Archivement archivement
    {
        get
        {
            if (archivementValue == null)
                archivementValue = new Archivement();
            return archivementValue;
        }
    }

    public static ResourceBundle resourceBundle
    {
        // Not cached: every read calls Resources.Load, and a missing asset gives null.
        get { return Resources.Load<ResourceBundle>("ResourceBundle"); }
    }
}
