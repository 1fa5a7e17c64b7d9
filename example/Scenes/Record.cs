// The record upload: the GoogleSheetManager object that owns the upload of the user's records.
using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The GoogleSheetManager object; $RECORD_URL, when set, becomes the upload's address setting.</summary>
        public static void RecordUploader(Transform parent)
        {
            Add<GoogleSheetManager>(Make("GoogleSheetManager", parent));
            if (Environment.GetEnvironmentVariable("RECORD_URL") is string url)
                PlayerPrefs.SetString("RECORD_URL", url);
        }
    }
}
