// Small working replacement for the NGUI widgets (not NGUI): the members the game and the host use.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName;

    public void MakePixelPerfect() { }
}

public class UITexture : MonoBehaviour { }

// Setting value runs the change handler when the value changes, as NGUI's onChange.
public class UISlider : MonoBehaviour
{
    public System.Action onChange;
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            onChange?.Invoke();
        }
    }
}

// A click flips it; ticking one toggle of a group (not 0) unticks the others of that group.
public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();
    public int group;
    bool mValue;

    public UIToggle() { list.Add(this); }

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        mValue = state;
        if (!state || group == 0) return;
        list.RemoveAll(t => !t);
        foreach (UIToggle t in list)
            if (t != this && t.group == group) t.mValue = false;
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        onClick?.Invoke(gameObject);
    }
}

public static class NGUITools
{
    // Instantiates the prefab under parent, at its origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    // Takes a GameObject out of its parent at once, then destroys it.
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
