// The host's commands (the user's hands on the phone), shared by the example and the tests:
// call, set, key, tap, swipe, touch, track, wait, gyro X Y Z (rotation rate), tree, quit. Paths are object names joined by '/'.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Driver
{
    public const float FrameTime = 1f / 30;

    /// <summary>How `wait` passes time: by default frames of game time run at once; the example waits in real time.</summary>
    public static Action<float> Wait = seconds =>
    {
        for (float t = 0; t < seconds; t += FrameTime) Host.Frame(FrameTime);
    };

    public static void RegisterScenes()
    {
        HomeScene.Register();
        ARScene.Register();
        VRScene.Register();
    }

    public static void Execute(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "call": Call(Find(w[1]), w[2], w[3..]); break;
            case "set": Set(Find(w[1]), w[2], string.Join(" ", w[3..])); break;
            case "key": Host.PressKey(w[1]); Host.Frame(FrameTime); break;
            case "tap": Pointer(w[1], w[2], w[1], w[2]); break;
            case "swipe": Pointer(w[1], w[2], w[3], w[4]); break;
            case "touch": Host.Touch(Find(w[1])); break;
            case "track":
                Find(w[1]).GetComponent<Vuforia.TrackableBehaviour>().SetStatus(w[2] == "on"
                    ? Vuforia.TrackableBehaviour.Status.TRACKED : Vuforia.TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "wait": Wait(Number(w[1])); break;
            // In Unity, Input.gyro.rotationRateUnbiased is read-only and is filled from the
            // device's sensor. This stub lets the gyro command write it, so scripts that read it
            // see the typed X, Y and Z rates.
            case "gyro": Input.gyro.rotationRateUnbiased = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
            case "tree": Console.Write(Tree()); break;
            case "quit": Host.QuitRequested = true; break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    static void Pointer(string x1, string y1, string x2, string y2)
    {
        Host.PointerDown(Number(x1), Number(y1));
        Host.Frame(FrameTime);
        Host.PointerUp(Number(x2), Number(y2));
        Host.Frame(FrameTime);
    }

    public static GameObject Find(string path)
    {
        GameObject go = Host.Find(path);
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    static Component Part(GameObject go, string typeName)
    {
        Component c = go.GetComponent(typeName);
        if (c == null) throw new ArgumentException(go.name + " has no " + typeName);
        return c;
    }

    /// <summary>What a button, toggle or slider event does: Component.Method with its arguments (or GameObject.SetActive).</summary>
    public static void Call(GameObject go, string member, string[] args)
    {
        string[] parts = member.Split('.');
        object c = parts[0] == "GameObject" ? go : Part(go, parts[0]);
        foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            ParameterInfo[] ps = m.GetParameters();
            if (m.Name != parts[1] || ps.Length != args.Length) continue;
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            Host.Guard(() => m.Invoke(c, values));
            return;
        }
        throw new ArgumentException(parts[0] + " has no method " + parts[1]);
    }

    /// <summary>What typing, ticking or dragging does: sets a field or property.</summary>
    public static void Set(GameObject go, string member, string value)
    {
        string[] parts = member.Split('.');
        Component c = Part(go, parts[0]);
        FieldInfo f = c.GetType().GetField(parts[1]);
        if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
        PropertyInfo p = c.GetType().GetProperty(parts[1]);
        if (p == null) throw new ArgumentException(parts[0] + " has no member " + parts[1]);
        p.SetValue(c, Convert(value, p.PropertyType));
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type == typeof(bool)) return value == "true" || value == "on" || value == "1";
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The screen: active objects with their texts, sprites, fill amounts, rotations, sizes, colours and flags.</summary>
    public static string Tree()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Host.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (c.gameObject != go) continue;
                if (c is RectTransform rt)
                {
                    Vector3 e = rt.eulerAngles;
                    if (e.x != 0 || e.y != 0 || e.z != 0) sb.Append(" rot=" + N(e.x) + "," + N(e.y) + "," + N(e.z));
                    if (rt.sizeDelta.x != 100 || rt.sizeDelta.y != 100) sb.Append(" size=" + N(rt.sizeDelta.x) + "," + N(rt.sizeDelta.y));
                }
                else if (c is Text text) sb.Append(" text=\"" + text.text + "\"");
                else if (c is InputField input) sb.Append(" input=\"" + input.text + "\"");
                else if (c is Image image)
                {
                    if (image.sprite != null) sb.Append(" sprite=" + image.sprite.name);
                    if (image.fillAmount != 1) sb.Append(" fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                    if (image.color.a != 1) sb.Append(" alpha=" + image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
                    if (image.color.r != 1 || image.color.g != 1 || image.color.b != 1)
                        sb.Append(" color=" + N(image.color.r) + "," + N(image.color.g) + "," + N(image.color.b));
                }
                else if (c is ScrollRect scroll && scroll.horizontalNormalizedPosition != 0) sb.Append(" scroll=" + N(scroll.horizontalNormalizedPosition));
                else if (c is Toggle toggle) sb.Append(toggle.isOn ? " [x]" : " [ ]");
                else if (c is Slider slider) sb.Append(" slider=" + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Renderer r && r.enabled)
                    sb.Append(" shown" + (r.material.mainTexture != null ? "=" + r.material.mainTexture.name : ""));
                else if (c is AudioSource audio)
                    sb.Append(" audio(volume=" + audio.volume.ToString("0.00", CultureInfo.InvariantCulture) + (audio.mute ? ",mute" : "") + (audio.isPlaying ? ",playing" : "") + ")");
                if (c is Behaviour b && !b.enabled && !(c is Transform)) sb.Append(" (" + c.GetType().Name + " off)");
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
