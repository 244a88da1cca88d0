// Stand-in for NGUI and its add-ons: widgets that hold their state (text, value, sprite name,
// colour, on/off) and run their onClick/onChange/onSubmit callbacks. Layout calls (Reposition,
// ResetPosition, SetRect, ...) place nothing: there is no screen to draw on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public Object obj;
        public string field;
        public Type expectedType = typeof(void);
    }

    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly string methodName;
    public bool oneShot;
    public Parameter[] parameters = new Parameter[0];

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        parameters = m == null ? new Parameter[0] : m.GetParameters().Select(p => new Parameter { expectedType = p.ParameterType }).ToArray();
    }

    public void Execute()
    {
        if (callback != null) { callback(); return; }
        if (target == null) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        object[] args = parameters.Select(p => p.field == null || p.obj == null ? (object)p.obj : p.obj.GetType().GetField(p.field).GetValue(p.obj)).ToArray();
        m.Invoke(target, args.Length == 0 ? null : args);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(d);
        return d;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { list.Add(ev); }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.oneShot) list.Remove(d);
            d.Execute();
        }
    }
}

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public Color color { get; set; } = Color.white;
    public override float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }

    public void SetDimensions(int w, int h) { width = w; height = h; }
    /// <summary>
    /// x and y are dropped here; NGUI's UIWidget.SetRect also moves the widget to them.
    /// </summary>
    public void SetRect(float x, float y, float w, float h) { width = (int)w; height = (int)h; }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    string mText = string.Empty;
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
    public int fontSize { get; set; } = 20;
}

public class UISprite : UIWidget
{
    string mSpriteName = string.Empty;
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
    public Vector4 drawRegion { get; set; } = new Vector4(0, 0, 1, 1);
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor { get; set; } = Color.white;
    public Color hover { get; set; } = Color.white;
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormalSprite = string.Empty;
    public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value ?? string.Empty; } }
    public bool isEnabled { get; set; } = true;

    /// <summary>What NGUI's UICamera sends on a tap: runs the onClick list.</summary>
    public void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state;

    public bool value
    {
        get { return state; }
        set
        {
            if (state == value) return;
            state = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    public void OnClick() { value = !value; }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string text = string.Empty;

    public string value
    {
        get { return text; }
        set
        {
            if (text == (value ?? string.Empty)) return;
            text = value ?? string.Empty;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    public void Submit()
    {
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }
}

public class UIProgressBar : UIWidget
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float progress;

    public float value
    {
        get { return progress; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == progress) return;
            progress = v;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    public float barSize { get; set; } = 1f;
}

public class UIPopupList : UIWidget
{
    public static UIPopupList current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<string> items = new List<string>();
    string selection;

    public string value
    {
        get { return selection; }
        set
        {
            if (selection == value) return;
            selection = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}

public class UIPanel : UIRect
{
    public int depth { get; set; }
    public void SetRect(float x, float y, float width, float height) { }
    public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
    public Vector4 finalClipRegion { get { return new Vector4(0, 0, Screen.width, Screen.height); } }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Does nothing in this stub; NGUI's UIScrollView.ResetPosition scrolls the content back to its
    /// start.
    /// </summary>
    public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Does nothing here, unlike NGUI's UIGrid, which lays its children out in rows and columns.
    /// </summary>
    public void Reposition() { }
}

public class UITable : MonoBehaviour
{
    public void Reposition() { }
}

public class UIAnchor : MonoBehaviour { }

public class UITweener : MonoBehaviour
{
    public float duration { get; set; } = 1f;

    /// <summary>
    /// Both are empty here, so no tween ever plays; in NGUI they rewind the tween and play it
    /// forward.
    /// </summary>
    public void ResetToBeginning() { }
    public void PlayForward() { }
}

public static class NGUITools
{
    /// <summary>Instantiates the prefab under parent; the child keeps the prefab's name.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // Unlike NGUI's AddChild, this keeps the prefab's own layer and local position, rotation
        // and scale instead of taking the parent's layer and a reset transform.
        return Object.Instantiate(prefab, parent == null ? null : parent.transform);
    }

    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t) Object.Destroy(child.gameObject);
    }
}
