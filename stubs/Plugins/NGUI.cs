// Stand-in for the NGUI plug-in (core): widgets, panel, root, camera, event delegates, BetterList, NGUITools, NGUIMath.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: anything with an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = new Color(1f, 1f, 1f, 1f);
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>Fraction of the size that lies left of / below the local origin.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            float x = 0.5f, y = 0.5f;
            if (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft) x = 0f;
            else if (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) x = 1f;
            if (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight) y = 0f;
            else if (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight) y = 1f;
            return new Vector2(x, y);
        }
    }

    /// <summary>No texture sizes are known here, so the size is kept.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public int fontSize = 16;
    string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    public int depth;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    /// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
    public void Refresh()
    {
    }
}

/// <summary>
/// Does nothing here, whereas NGUI's UIRoot scales its transform so the UI fits the screen; objects
/// under this one keep whatever scale they were given.
/// </summary>
public class UIRoot : MonoBehaviour { }

/// <summary>
/// Event camera. Input is delivered by the host, which sends <c>OnClick</c> to the tapped object as
/// NGUI's UICamera does; <see cref="currentCamera"/> is the UI camera that carries this component.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;

    public void Awake()
    {
        // The first UICamera to wake claims currentCamera and keeps it while that camera exists.
        // In NGUI the field is set during input processing, to the camera that is handling the
        // current event.
        if (currentCamera == null)
        {
            currentCamera = GetComponent<Camera>();
        }
    }
}

/// <summary>
/// Holds the settings only: no code here moves the object to the chosen side plus pixelOffset, as
/// NGUI's UIAnchor does against the screen or a container.
/// </summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Side side = Side.Center;
    public Vector2 pixelOffset;
}

/// <summary>A callback kept in a list (onClick, onChange, onFinished ...).</summary>
public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool Execute()
    {
        if (mCallback == null)
        {
            return false;
        }
        mCallback();
        return true;
    }

    bool Matches(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    /// <summary>Runs every delegate of the list in order; one-shot delegates are removed after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                // The callback may have changed the list.
                if (i >= list.Count || list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>A callback already in the list is not added twice.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate del in list)
        {
            if (del != null && del.Matches(callback))
            {
                return del;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        Add(list, ev, ev != null && ev.oneShot);
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        // ev itself is stored and its oneShot flag is changed, where NGUI stores a new
        // EventDelegate for the same callback. Equals is not overridden in this stub, so Contains
        // finds only this very instance, not another delegate wrapping the same callback.
        if (list == null || ev == null || list.Contains(ev))
        {
            return;
        }
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        // Removes only this very instance, since Equals is reference equality in this stub. NGUI's
        // Remove also drops a different EventDelegate that wraps the same callback.
        return list != null && list.Remove(ev);
    }
}

/// <summary>Per-object event hooks (UIEventListener.Get(go).onClick = ...).</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

/// <summary>A list over a growing array whose <see cref="buffer"/> and <see cref="size"/> are used directly.</summary>
public class BetterList<T> : IEnumerable<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer;
    public int size;

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void AllocateMore()
    {
        T[] newList = (buffer != null) ? new T[System.Math.Max(buffer.Length << 1, 32)] : new T[32];
        if (buffer != null && size > 0)
        {
            System.Array.Copy(buffer, newList, size);
        }
        buffer = newList;
    }

    /// <summary>Empties the list but keeps the array.</summary>
    public void Clear()
    {
        size = 0;
    }

    /// <summary>Empties the list and drops the array.</summary>
    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            AllocateMore();
        }
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            AllocateMore();
        }
        if (index > -1 && index < size)
        {
            for (int i = size; i > index; --i)
            {
                buffer[i] = buffer[i - 1];
            }
            buffer[index] = item;
            ++size;
        }
        else
        {
            Add(item);
        }
    }

    public bool Contains(T item)
    {
        return IndexOf(item) != -1;
    }

    public int IndexOf(T item)
    {
        if (buffer == null)
        {
            return -1;
        }
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comparer.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index == -1)
        {
            return false;
        }
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size)
        {
            return;
        }
        --size;
        for (int i = index; i < size; ++i)
        {
            buffer[i] = buffer[i + 1];
        }
        buffer[size] = default(T);
    }

    /// <summary>Removes and returns the last item (default when empty).</summary>
    public T Pop()
    {
        if (buffer == null || size == 0)
        {
            return default(T);
        }
        T val = buffer[--size];
        buffer[size] = default(T);
        return val;
    }

    public void Sort(CompareFunc comparer)
    {
        if (size > 1)
        {
            // Array.Sort is not stable, so items the comparer rates equal may swap places. NGUI's
            // BetterList.Sort swaps neighbours only when they are out of order, which keeps equal
            // items in their order.
            System.Array.Sort(buffer, 0, size, Comparer<T>.Create((a, b) => comparer(a, b)));
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        SetActive(go, state, true);
    }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        // compatibilityMode is ignored and only the object's own active flag changes. NGUI's
        // version can also activate child objects when compatibilityMode is set.
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state)
        {
            go.SetActive(state);
        }
    }

    /// <summary>Sets the layer of the object and of everything under it.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>Instantiates the prefab under the parent, named like the prefab, with a reset local transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null)
        {
            return AddChild(parent);
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null)
        {
            go.name = prefab.name;
            Attach(parent, go);
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        // Named after the full type name, for example "UILabel", where NGUI drops a leading "UI"
        // and names the child "Label".
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        UnityEngine.Object.Destroy(obj);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>Path of names from the root, separated by '/'.</summary>
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null)
        {
            return string.Empty;
        }
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>Random integer from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        return UnityEngine.Random.Range(min, max + 1);
    }
}

/// <summary>
/// Widget bounds worked out from widget sizes, pivots and the local positions and scales between
/// the widget and the reference transform (rotations are ignored).
/// </summary>
public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans, null);
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        return CalculateRelativeWidgetBounds(relativeTo, content, null);
    }

    /// <summary>As CalculateRelativeWidgetBounds(trans), leaving out the widgets under <paramref name="without"/>.</summary>
    public static Bounds CalculateRelativeWidgetBoundsWithout(Transform trans, Transform without)
    {
        return CalculateRelativeWidgetBounds(trans, trans, without);
    }

    static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, Transform without)
    {
        if (relativeTo == null || content == null)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        bool any = false;
        float minX = 0f, minY = 0f, minZ = 0f, maxX = 0f, maxY = 0f, maxZ = 0f;
        foreach (UIWidget w in widgets)
        {
            if (w == null || !w.enabled || IsUnder(w.transform, without))
            {
                continue;
            }
            Vector2 offset = w.pivotOffset;
            float x0 = -offset.x * w.width;
            float y0 = -offset.y * w.height;
            Vector3[] corners =
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0 + w.width, y0 + w.height, 0f),
            };
            foreach (Vector3 corner in corners)
            {
                Vector3 p = ToRelative(w.transform, corner, relativeTo);
                if (!any)
                {
                    minX = maxX = p.x;
                    minY = maxY = p.y;
                    minZ = maxZ = p.z;
                    any = true;
                    continue;
                }
                if (p.x < minX) minX = p.x;
                if (p.y < minY) minY = p.y;
                if (p.z < minZ) minZ = p.z;
                if (p.x > maxX) maxX = p.x;
                if (p.y > maxY) maxY = p.y;
                if (p.z > maxZ) maxZ = p.z;
            }
        }
        if (!any)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        Vector3 center = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f);
        Vector3 size = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
        return new Bounds(center, size);
    }

    static bool IsUnder(Transform t, Transform root)
    {
        if (root == null)
        {
            return false;
        }
        for (; t != null; t = t.parent)
        {
            if (t == root)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Point in t's local space expressed in relativeTo's local space.</summary>
    static Vector3 ToRelative(Transform t, Vector3 p, Transform relativeTo)
    {
        for (; t != null && t != relativeTo; t = t.parent)
        {
            p = Apply(t, p);
        }
        if (t == relativeTo)
        {
            return p;
        }
        // relativeTo is not above t: both are taken to the top and relativeTo's chain is undone.
        float sx = 1f, sy = 1f, sz = 1f;
        Vector3 o = Vector3.zero;
        for (Transform r = relativeTo; r != null; r = r.parent)
        {
            Vector3 s = r.localScale;
            o = Apply(r, o);
            sx *= s.x;
            sy *= s.y;
            sz *= s.z;
        }
        return new Vector3(Div(p.x - o.x, sx), Div(p.y - o.y, sy), Div(p.z - o.z, sz));
    }

    static Vector3 Apply(Transform t, Vector3 p)
    {
        Vector3 s = t.localScale;
        Vector3 l = t.localPosition;
        return new Vector3(p.x * s.x + l.x, p.y * s.y + l.y, p.z * s.z + l.z);
    }

    static float Div(float a, float b)
    {
        return b == 0f ? 0f : a / b;
    }
}
