// Stand-in for the NGUI plug-in (layout): UIScrollView, UIGrid, UITable, SpringPanel; positions are set plainly, without animation.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll view over a clipped panel. Scrolling moves the panel's transform and shifts its clip
/// offset the other way, so the clip area stays put.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    bool mStarted;
    Vector3 mStartPos;
    Vector2 mStartClip;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    public void Awake()
    {
        Capture();
    }

    void Capture()
    {
        if (mStarted)
        {
            return;
        }
        mStarted = true;
        mStartPos = transform.localPosition;
        UIPanel p = panel;
        mStartClip = p != null ? p.clipOffset : Vector2.zero;
    }

    /// <summary>Moves the content back to where it started.</summary>
    public void ResetPosition()
    {
        Capture();
        // Goes back to the position captured at the first Awake, ResetPosition or MoveRelative,
        // whereas NGUI's ResetPosition places the content at the top-left of the view by its
        // bounds.
        transform.localPosition = mStartPos;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset = mStartClip;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        Capture();
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + relative.x, pos.y + relative.y, pos.z + relative.z);
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            p.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
        }
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.enabled = false;
        }
    }
}

/// <summary>The game's scroll view variant with bounds of its own.</summary>
public class UIScrollViewOriginal : UIScrollView
{
    public Vector3 flagTran;
    public Vector3 MinOffset;
}

/// <summary>Moves a panel to a target position, shifting its clip offset to match; it arrives at once.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public OnFinished onFinished;

    public void Update()
    {
        Arrive();
    }

    void Arrive()
    {
        if (!enabled)
        {
            return;
        }
        Transform t = transform;
        Vector3 before = t.localPosition;
        // Jumps straight to the target in one Update, where NGUI's SpringPanel moves there over
        // several frames at its set strength.
        t.localPosition = target;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            panel.clipOffset = new Vector2(co.x - (target.x - before.x), co.y - (target.y - before.y));
        }
        enabled = false;
        if (onFinished != null)
        {
            onFinished();
        }
    }
}

/// <summary>Lays its children out in cells of a fixed size, row by row (or column by column).</summary>
public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;
    bool mReposition;

    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
        else if (sorting == Sorting.Custom && onCustomSort != null)
        {
            list.Sort(onCustomSort);
        }
        return list;
    }

    public void Start()
    {
        Reposition();
    }

    public void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        mReposition = false;
        int x = 0;
        int y = 0;
        foreach (Transform child in GetChildList())
        {
            float depth = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

/// <summary>Lays its children out in columns sized by their widget bounds.</summary>
public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;
    bool mReposition;

    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
        else if (sorting == Sorting.Custom && onCustomSort != null)
        {
            list.Sort(onCustomSort);
        }
        return list;
    }

    public void Start()
    {
        Reposition();
    }

    public void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
    }

    /// <summary>
    /// Each child takes a cell as wide as the widest child of its column and as tall as the
    /// tallest child of its row; cells are padded on every side.
    /// </summary>
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = GetChildList();
        int count = children.Count;
        int cols = columns > 0 ? columns : count;
        int rows = cols > 0 ? (count + cols - 1) / cols : 0;
        Bounds[] bounds = new Bounds[count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i]);
            Vector3 size = bounds[i].size;
            int col = i % cols;
            int row = i / cols;
            if (size.x > colWidth[col]) colWidth[col] = size.x;
            if (size.y > rowHeight[row]) rowHeight[row] = size.y;
        }
        for (int i = 0; i < count; ++i)
        {
            int col = i % cols;
            int row = i / cols;
            float x = padding.x;
            for (int c = 0; c < col; ++c)
            {
                x += colWidth[c] + padding.x * 2f;
            }
            float y = padding.y;
            for (int r = 0; r < row; ++r)
            {
                y += rowHeight[r] + padding.y * 2f;
            }
            // The child's own bounds are placed with their top-left corner at the cell's.
            Vector3 min = bounds[i].min;
            Vector3 max = bounds[i].max;
            Transform child = children[i];
            float px = x - min.x;
            float py = direction == Direction.Down ? -y - max.y : y - min.y;
            child.localPosition = new Vector3(px, py, child.localPosition.z);
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}
