// Stand-in for the asset-bundle download plugin: it loads saved bundles from
// persistentDataPath/AssetBundle once each and keeps them across scenes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadManager
{
    static DownloadManager instance;
    readonly Dictionary<string, WWW> loaded = new Dictionary<string, WWW>();

    public static DownloadManager Instance { get { return instance ?? (instance = new DownloadManager()); } }

    public IEnumerator WaitDownload(string name)
    {
        if (!loaded.TryGetValue(name, out WWW www))
        {
            www = new WWW("file://" + Application.persistentDataPath + "/AssetBundle/" + name);
            loaded[name] = www;
        }
        yield return www;
    }

    public WWW GetWWW(string name)
    {
        loaded.TryGetValue(name, out WWW www);
        return www;
    }

    public bool IsUrlRequested(string name) { return loaded.ContainsKey(name); }
}
