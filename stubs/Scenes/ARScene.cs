// Stand-in for the AR scene and its prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using UnityEngine;

public static class ARScene
{
    /// <summary>The bundles the AR scene loads (BundleMain.ARBundleName).</summary>
    public static readonly string[] Bundles = { };

    public static void Register()
    {
        Host.RegisterScene("AR", Make);
    }

    static void Make()
    {
    }
}
