/*
 * Tool that, on start, loads an edit bundle and each mode's sheet named "fileName mode", removes
 * the notes between two millisecond marks and saves the result. Notes after the cut are moved
 * earlier by the length of the cut, so the remaining chart stays continuous.
 */
using System.Collections.Generic;
using UnityEngine;

public class SheetCutter : MonoBehaviour
{
    [SerializeField]
    private string folderName;
    [SerializeField]
    private string fileName;
    [SerializeField]
    private double startMiliSec;
    [SerializeField]
    private double endMiliSec;

    private EditMusicBundle bundle;

    void Start()
    {
        MusicDB.LoadEditBundle(folderName, OnLoadBundle);
    }

    private void OnLoadBundle(EditMusicBundle bundle)
    {
        this.bundle = bundle;
        Music.Instance.SetupMusic(bundle);

        // Tries each MODE from Messi up to value 3, and skips modes whose sheet fails to load.
        for (MODE i = MODE.Messi; (int)i < 4; i++)
        {
            if (bundle.sheet.Load(folderName, $"{fileName} {i}"))
            {
                Debug.Log("로드 완료 : " + Music.Instance.isSetMusic);
                NoteCutting();
            }
        }
    }

    private void NoteCutting()
    {
        int beforeCount = bundle.sheet.notes.Length;
        double notePerMilliSec = Music.Instance.notePerMilliSec;

        List<NoteData> fList = new List<NoteData>();
        List<NoteData> bList = new List<NoteData>();
        for (int i = 0; i < bundle.sheet.notes.Length; i++)
        {
            NoteData nData = bundle.sheet.notes[i];
            // Notes starting within one note interval before the end mark are kept too; with start
            // 10000, end 20000 and notePerMilliSec 500, heads below 10000 or at 19500 and above
            // stay, and the rest are dropped.
            if (nData.headMilliSec < startMiliSec)
            {
                fList.Add(nData);
            }
            else if (nData.headMilliSec >= endMiliSec - notePerMilliSec)
            {
                bList.Add(nData);
            }
        }

        double interval = endMiliSec - startMiliSec;
        for (int i = 0; i < bList.Count; i++)
        {
            NoteData nData = bList[i];
            // Shifted back by end minus start, so a head at 19500 becomes 9500.
            nData.headMilliSec -= interval;
            nData.tailMilliSec -= interval;
            bList[i] = nData;
        }

        List<NoteData> rstList = new List<NoteData>();
        rstList.AddRange(fList);
        rstList.AddRange(bList);

        bundle.sheet.notes = rstList.ToArray();
        bundle.sheet.Save(folderName);
        // Logs how many notes were removed.
        Debug.Log("노트 커팅 완료! : " + (beforeCount - bundle.sheet.notes.Length));
    }
}
