// Helpers for the scene stand-ins: the editor's part of making objects, blank art and prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    /// <summary>A named object, under a parent when given, active or not, tagged when given.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>An object with an Image (a UI panel, button or picture).</summary>
    public static Image Img(string name, GameObject parent = null, bool active = true)
    {
        return Obj(name, parent, active).AddComponent<Image>();
    }

    /// <summary>Blank art: empty sprites named prefix0, prefix1, ...</summary>
    public static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = prefix + i };
        return sprites;
    }

    /// <summary>Blank video frames: empty textures named prefix0, prefix1, ...</summary>
    public static List<Texture2D> Frames(string prefix, int count)
    {
        List<Texture2D> frames = new List<Texture2D>();
        for (int i = 0; i < count; i++) frames.Add(new Texture2D(1, 1) { name = prefix + i });
        return frames;
    }

    /// <summary>Makes a prefab (kept out of the scene, never awoken) and registers it under its key.</summary>
    public static GameObject Prefab(string key, Func<GameObject> make)
    {
        GameObject prefab = null;
        Host.Edit(() => prefab = make());
        Host.RegisterAsset(key, prefab);
        return prefab;
    }
}
