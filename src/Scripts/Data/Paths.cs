using System.IO;
using UnityEngine;

public static class Paths
{
    /// <summary>
    /// 이전 버전의 세이브 파일 폴더
    /// </summary>
    public const string FOLDER_SAVE_DATA = "SaveData";
    public const string FOLDER_MUSIC = "Music";

    public const string KEY_SAVE_CLOSET = "SAVE_CLOSET";
    public const string KEY_SAVE_STORY = "SAVE_STORY";
    public const string KEY_SAVE_RECORD = "SAVE_RECORD";

    /// <summary>
    /// 노래 폴더 안의 파일 경로: (dataPath)/Music/(folder)/(file).(ext)
    /// </summary>
    public static string GetMusicFilePath(string folder, string file, string ext)
    {
        return Path.Combine(Application.dataPath, FOLDER_MUSIC, folder, $"{file}.{ext}");
    }
}
