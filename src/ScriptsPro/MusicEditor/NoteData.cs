/*
 * Stores one chart note with its lane index and its head and tail times in milliseconds. It counts
 * the combo the note is worth and compares notes by type, index and whole-millisecond times.
 */
using System;
using UnityEngine;

[Serializable]
public struct NoteData
{
    public NOTE type;
    public int index;
    public double headMilliSec;
    public double tailMilliSec;

    public int ComboCount()
    {
        switch (type)
        {
            case NOTE.Single:
                return 1;
            case NOTE.Long:
                // Example: a 1000 ms hold with notePerMilliSec * 4 equal to 300 gives 1 +
                // ceil(3.33) = 5. Types other than Single and Long count 0.
                return 1 + Mathf.CeilToInt((float)((tailMilliSec - headMilliSec) / (Music.Instance.notePerMilliSec * 4)));
        }
        return 0;
    }

    public static bool operator ==(NoteData n1, NoteData n2)
    {
        // Times are cut to whole milliseconds, so 100.2 and 100.9 compare equal.
        return n1.type == n2.type && n1.index == n2.index && (int)n1.headMilliSec == (int)n2.headMilliSec && (int)n1.tailMilliSec == (int)n2.tailMilliSec;
    }

    public static bool operator !=(NoteData n1, NoteData n2)
    {
        return !(n1 == n2);
    }

    public override bool Equals(object obj)
    {
        return obj is NoteData other && this == other;
    }

    public override int GetHashCode()
    {
        // Hashes the same truncated values that == compares, which keeps hashing consistent with
        // equality.
        return ((int)headMilliSec, (int)tailMilliSec, index, type).GetHashCode();
    }
}
