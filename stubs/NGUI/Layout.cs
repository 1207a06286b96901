// Stand-in for NGUI's layout types: UIGrid, UITable, UIPanel, UIScrollView.
using System.Collections.Generic;
using UnityEngine;

// Lays the children out in cells, maxPerLine to a line (0: one line).
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;

    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        return GetChildList()[index];
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            if (arrangement == Arrangement.Vertical) { int t = x; x = y; y = t; }
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, list[i].localPosition.z);
        }
    }
}

// NGUI's table skips inactive children.
public class UITable : UIGrid
{
    public UITable()
    {
        hideInactive = true;
    }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public Vector2 clipOffset;

    // Nothing is drawn here, so there is nothing to rebuild.
    public void Refresh()
    {
    }
}

// Scrolling moves the panel and its clipOffset in opposite directions.
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector2 offset = panel.clipOffset;
        panel.clipOffset = Vector2.zero;
        transform.localPosition += new Vector3(offset.x, offset.y, 0f);
    }
}
