// Stand-in for the EtceteraAndroid phone plugin: web views are printed, and a saved image is copied
// into a Gallery folder under the data folder.
using System;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
    public static void showWebView(string url) { Console.WriteLine("webview: " + url); }

    public static void inlineWebViewClose() { Console.WriteLine("webview closed"); }

    public static bool saveImageToGallery(string path, string title)
    {
        try
        {
            string gallery = Path.Combine(Application.persistentDataPath, "Gallery", title);
            Directory.CreateDirectory(gallery);
            File.Copy(path, Path.Combine(gallery, Path.GetFileName(path)), true);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }
}
