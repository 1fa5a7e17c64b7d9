/*
 * Reads a song folder's info JSON and its PCM WAV audio synchronously from disk, and hands the
 * result to a callback before returning. LoadEditBundle builds the bundle and fills in its clip
 * through LoadAudioClip, which turns any ReadWav failure into a logged error and a null clip.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 노래 폴더의 파일을 읽습니다. 다 읽으면 바로 콜백을 부릅니다.
/// </summary>
public static class MusicDB
{
    public const string INFO_FILE = "info";
    public const string AUDIO_FILE = "audio";

    /// <summary>
    /// PCM .wav 파일을 AudioClip으로 읽습니다. 읽을 수 없으면 null입니다.
    /// </summary>
    public static void LoadAudioClip(string path, Action<AudioClip> callback)
    {
        AudioClip clip = null;
        try
        {
            clip = ReadWav(path);
        }
        catch (Exception e)
        {
            Debug.LogError("오디오 읽기 실패 : " + path + " " + e.Message);
        }
        // Runs whether or not reading failed, so callers must check for a null clip.
        callback?.Invoke(clip);
    }

    /// <summary>
    /// 노래 폴더의 정보 파일과 오디오를 읽어 에디터용 번들을 만듭니다.
    /// </summary>
    public static void LoadEditBundle(string folder, Action<EditMusicBundle> callback)
    {
        string infoPath = Paths.GetMusicFilePath(folder, INFO_FILE, "txt");
        // A missing info file gives a default MusicInfo rather than an error.
        MusicInfo info = File.Exists(infoPath) ? JsonUtility.FromJson<MusicInfo>(File.ReadAllText(infoPath)) : new MusicInfo();
        EditMusicBundle bundle = new EditMusicBundle(folder, info);

        LoadAudioClip(Paths.GetMusicFilePath(folder, AUDIO_FILE, "wav"), clip =>
        {
            bundle.audioClip = clip;
            callback?.Invoke(bundle);
        });
    }

    private static AudioClip ReadWav(string path)
    {
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF") throw new InvalidDataException("RIFF가 아닙니다.");
            // Skips the RIFF size field; the loop below is bounded by the stream length instead.
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE") throw new InvalidDataException("WAVE가 아닙니다.");

            int channels = 0, frequency = 0, bits = 0;
            // Walks the chunks while an 8-byte header (4-byte id, 4-byte size) still fits.
            while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
            {
                string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                if (chunk == "fmt ")
                {
                    if (reader.ReadInt16() != 1) throw new InvalidDataException("PCM이 아닙니다.");
                    channels = reader.ReadInt16();
                    frequency = reader.ReadInt32();
                    // Skips the byte rate (4 bytes) and the block align (2 bytes) to reach the
                    // bits per sample.
                    reader.ReadBytes(6);
                    bits = reader.ReadInt16();
                    // Discards any fmt bytes past the standard 16, such as an extension block.
                    reader.ReadBytes(size - 16);
                }
                else if (chunk == "data")
                {
                    int bytes = bits / 8;
                    float[] data = new float[size / bytes];
                    for (int i = 0; i < data.Length; i++)
                    {
                        switch (bits)
                        {
                            // 8-bit samples are unsigned around 128, so 0 maps to -1 and 255 to
                            // about 0.99.
                            case 8: data[i] = (reader.ReadByte() - 128) / 128f; break;
                            case 16: data[i] = reader.ReadInt16() / 32768f; break;
                            // 24-bit samples join the unsigned low 16 bits with the signed top
                            // byte, so the bytes 00 00 80 give -8388608, which is -1.0.
                            case 24: data[i] = (reader.ReadUInt16() | reader.ReadSByte() << 16) / 8388608f; break;
                            default: data[i] = reader.ReadInt32() / 2147483648f; break;
                        }
                    }

                    // Samples are interleaved, so the clip length is counted per channel: a
                    // 400-byte 16-bit stereo chunk gives 200 floats and 100 frames.
                    AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), data.Length / channels, channels, frequency, false);
                    clip.SetData(data, 0);
                    return clip;
                }
                else
                {
                    // Chunks are padded to an even length, so a 5-byte chunk skips 6 bytes.
                    reader.ReadBytes(size + (size & 1));
                }
            }
            throw new InvalidDataException("data가 없습니다.");
        }
    }
}
