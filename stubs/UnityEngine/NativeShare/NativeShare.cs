// Stands in for the NativeShare plugin: prints what the phone's share sheet would be given.
using System.IO;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string path, string subject, string text, bool isImage, string authority)
    {
        Debug.Log("NativeShare: share " + (isImage ? "image " : "file ") + path + (File.Exists(path) ? " (file exists)" : " (no such file)")
            + (string.IsNullOrEmpty(subject) ? "" : ", subject \"" + subject + "\"") + (string.IsNullOrEmpty(text) ? "" : ", text \"" + text + "\""));
    }
}
