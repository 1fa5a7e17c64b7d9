/*
 * Uploads the player's record to a web endpoint as a form post. Upload runs as a coroutine on the
 * caller's MonoBehaviour and creates a persistent random user id on first use. It then flattens
 * the record into the private serializable Low classes and serializes it to JSON. That JSON is cut
 * into chunks of at most 4500 characters and wrapped with the id in a message whose text is
 * "Upload".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Lordetra;

public class GoogleSheetManager : MonoBehaviour
{
    private const string URL = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";

    public static void UploadUserRecord(MonoBehaviour owner)
    {
        // The coroutine lives on owner, so it stops if owner is destroyed or its GameObject is
        // deactivated.
        owner.StartCoroutine(Upload());
    }

    private static IEnumerator Upload()
    {
        // The id is made once and kept in PlayerPrefs, so later uploads reuse it.
        if (!PlayerPrefs.HasKey("USER_ID"))
        {
            StringBuilder id = new StringBuilder();
            for (int i = 0; i < 10; i++)
            {
                if(UnityEngine.Random.Range(0,2) == 1)
                    id.Append((char)UnityEngine.Random.Range(65, 90));
                else
                    id.Append((char)UnityEngine.Random.Range(97, 122));
            }
            // The id is ten random letters followed by a number from 0 to 9998, since the upper
            // bound of the int Range is exclusive.
            PlayerPrefs.SetString("USER_ID", id + UnityEngine.Random.Range(0, 9999).ToString());
        }

        UserRecordSheet toSend = new UserRecordSheet();
        toSend.id = PlayerPrefs.GetString("USER_ID");
        toSend.jsons = SplitCount(JsonUtility.ToJson(new UserRecordLow(BundlePackage.userRecord)), 4500);
        WebMessage webMsg = new WebMessage() { msg = "Upload", value = toSend };
        WWWForm form = new WWWForm();
        form.AddField("json", JsonUtility.ToJson(webMsg));
        // A URL stored under RECORD_URL in PlayerPrefs takes the place of the built-in one. The
        // response is not inspected.
        using (UnityWebRequest request = UnityWebRequest.Post(PlayerPrefs.GetString("RECORD_URL", URL), form))
        {
            yield return request.SendWebRequest();
        }
    }

    private static string[] SplitCount(string json, int MAX_SIZE)
    {
        if (json.Length <= 0)
            return new string[] { };
        List<string> list = new List<string>();
        // Example with 10000 characters: count is 10000 / 4500 + 1 = 3, giving chunks of 4500,
        // 4500 and 1000. The last chunk takes whatever remains.
        for (int i = 0, count = json.Length / MAX_SIZE + 1; i < count; i++)
        {
            int startIndex = MAX_SIZE * i;
            int length = (startIndex + MAX_SIZE) >= json.Length ? json.Length - startIndex : MAX_SIZE;
            list.Add(json.Substring(startIndex, length));
        }
        return list.ToArray();
    }

    [Serializable]
    private class WebMessage
    {
        public int code;
        public string msg;
        public UserRecordSheet value;
    }

    [Serializable]
    private class UserRecordSheet
    {
        public string id;
        public string[] jsons;
    }

    [Serializable]
    private class UserRecordLow : UserRecord
    {
        public List<HighScoreDataLow> rowList;
        /// <summary>
        /// Copies the scalar fields and rebuilds the score list as HighScoreDataLow entries, so
        /// JsonUtility writes them under rowList.
        /// </summary>
        public UserRecordLow(UserRecord record)
        {
            isConvertData = record.isConvertData;
            isRecoverFullCombo = record.isRecoverFullCombo;
            storyClearCount = record.storyClearCount;
            playTime = record.playTime;
            rowList = new List<HighScoreDataLow>();
            foreach (var data in record.highscoreList)
            {
                rowList.Add(new HighScoreDataLow(data));
            }
        }
    }

    [Serializable]
    private class HighScoreDataLow : HighScoreData
    {
        public HighScoreDataLow(HighScoreData data)
        {
            // Setup runs first, and the assignments after it set these fields from data.
            Setup(data);
            rootFileName = data.rootFileName;
            mode = data.mode;
            isPlusMode = data.isPlusMode;
            playCount = data.playCount;
            clearCount = data.clearCount;
            failCount = data.failCount;
        }
    }
}
