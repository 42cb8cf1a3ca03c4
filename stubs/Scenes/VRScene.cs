// Stand-in for the VR and Photo scenes and their prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using UnityEngine;

public static class VRScene
{
    /// <summary>The bundles the VR scene loads (BundleMain.VRBundleName).</summary>
    public static readonly string[] Bundles = { };

    public static void Register()
    {
        Host.RegisterScene("VR", Make);
    }

    static void Make()
    {
    }
}
