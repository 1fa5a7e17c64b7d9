// Stand-in for the desktop's native file dialog (a host piece): it answers with the path the host gives it,
// from the queue that a test or the example fills, else one line read from the console.
using System;
using System.Collections.Generic;
using System.IO;

public static class FileDialog
{
    public static Queue<string> answers = new Queue<string>();

    public static string OpenFolder(string title)
    {
        return Answer(title);
    }

    public static string OpenFile(string title, string folder, string extension)
    {
        string path = Answer(title);
        return string.IsNullOrEmpty(path) || Path.IsPathRooted(path) ? path : Path.Combine(folder, path);
    }

    public static string SaveFile(string title, string defaultName)
    {
        return Answer(title);
    }

    private static string Answer(string title)
    {
        if (answers.Count > 0)
            return answers.Dequeue();

        Console.WriteLine($"[dialog] {title}:");
        return Console.ReadLine()?.Trim();
    }
}
