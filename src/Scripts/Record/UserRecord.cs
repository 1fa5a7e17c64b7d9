/*
 * A serializable play record whose Save only forwards to a callback registered through
 * RegisterEvent. HighScoreData holds one sheet's counters and its best result.
 */
using System;
using System.Collections.Generic;

namespace Lordetra
{
    /// <summary>
    /// 유저의 플레이 기록
    /// </summary>
    [Serializable]
    public class UserRecord : IBundle
    {
        [Serializable]
        public class LastSelectedMusic
        {
            public string musicName;
        }

        public bool isConvertData;
        public bool isRecoverFullCombo;
        public int storyClearCount;
        public float playTime;
        public List<HighScoreData> highscoreList = new List<HighScoreData>();
        public LastSelectedMusic lastSelectedMusic = new LastSelectedMusic();

        private Action onSave;

        public void RegisterEvent(Action onSave, Action onLoad)
        {
            this.onSave = onSave;
        }

        public void Save()
        {
            // Does nothing until RegisterEvent has supplied a save callback.
            onSave?.Invoke();
        }
    }
}

/// <summary>
/// 한 시트의 최고 기록
/// </summary>
[Serializable]
public class HighScoreData
{
    public string rootFileName;
    public MODE mode;
    public bool isPlusMode;
    public int playCount;
    public int clearCount;
    public int failCount;
    public int score;
    /// <summary>
    /// None (-1) means no rank yet, so a new entry is not mistaken for B, which is 0.
    /// </summary>
    public RANK rank = RANK.None;
    public bool isFullCombo;

    /// <summary>
    /// 다른 기록의 점수를 복사합니다.
    /// </summary>
    public void Setup(HighScoreData data)
    {
        // Copies only the result fields; the identity (file, mode, plus flag) and the play, clear
        // and fail counts stay as they are.
        score = data.score;
        rank = data.rank;
        isFullCombo = data.isFullCombo;
    }
}
