// Stand-in for the Home scene and its prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using UnityEngine;

public static class HomeScene
{
    /// <summary>The bundles the Home scene loads (BundleMain.HomeBundleName).</summary>
    public static readonly string[] Bundles = { };

    public static void Register()
    {
        Host.RegisterScene("Home", Make);
    }

    static void Make()
    {
    }
}
