// Stand-in for NGUI's widgets, buttons, EventDelegate, NGUITools, NGUIDebug and TypewriterEffect.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int height = 20;

    /// <summary>
    /// Empty in this stub, unlike NGUI, where it snaps the widget to whole pixels and, for sprites
    /// and textures, sizes it to the art.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UISlider : UIProgressBar
{
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick runs now.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    EventDelegate(Callback callback)
    {
        this.callback = callback;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }

    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.callback();
    }
}

public static class NGUITools
{
    /// <summary>Copies the prefab with its children and components under the parent.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Scene.Copy(prefab, parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }
}

public static class NGUIDebug
{
    public static void Log(params object[] objs)
    {
        Debug.Log(string.Join(", ", objs));
    }
}

/// <summary>Types the label's text out a few characters a second.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    string full;
    float shown;

    public void ResetToBeginning(string text)
    {
        full = text;
        shown = 0;
        GetComponent<UILabel>().text = "";
    }

    void Update()
    {
        if (full == null)
            return;
        shown += Time.deltaTime * charsPerSecond;
        int n = Math.Min(full.Length, (int)shown);
        GetComponent<UILabel>().text = full.Substring(0, n);
        if (n == full.Length)
            full = null;
    }
}
