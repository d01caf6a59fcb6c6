using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a ScrollRect so that a row or grid cell of its content is inside the viewport, or back
/// to the top or bottom. Offsets are measured from the content's top (or left) edge; the content is
/// moved only as far as needed and never past its own ends.
/// </summary>
public static class View
{
    public static void MoveTop(ScrollRect scroll)
    {
        if (!scroll || !scroll.content)
        {
            return;
        }

        SetOffset(scroll, 0, 0);
    }

    public static void MoveTop(GameObject scroll)
    {
        if (!scroll)
        {
            return;
        }

        MoveTop(scroll.GetComponent<ScrollRect>());
    }

    public static void MoveBottom(ScrollRect scroll)
    {
        if (!scroll || !scroll.content)
        {
            return;
        }

        // The largest offset; SetOffset clamps it to the end of the content.
        SetOffset(scroll, ContentHeight(scroll.content, 0), 0);
    }

    /// <summary>
    /// Works from the item's own RectTransform, so the item may sit at any depth under the
    /// content. A null item does nothing.
    /// </summary>
    public static void Move(GameObject item, ScrollRect scroll)
    {
        if (!item || !scroll || !scroll.content)
        {
            return;
        }

        RectTransform content = scroll.content;
        RectTransform rect = item.transform as RectTransform;
        if (!rect)
        {
            return;
        }

        // The item's edges in the content's space, turned into distances from the content's top
        // and left edges.
        Vector3 pivot = content.InverseTransformPoint(rect.position);
        float top = content.rect.yMax - (pivot.y + rect.rect.yMax);
        float left = (pivot.x + rect.rect.xMin) - content.rect.xMin;
        Show(scroll, top, top + rect.rect.height, left, left + rect.rect.width);
    }

    public static void Move(GameObject item, GameObject scroll)
    {
        if (!scroll)
        {
            return;
        }

        Move(item, scroll.GetComponent<ScrollRect>());
    }

    /// <summary>
    /// For a content laid out by a GridLayoutGroup: the cell's row and column come from its place
    /// among the active cells, with column cells to a row (the grid's own column count when the
    /// argument is 0 or less), so the cell can be shown before the layout has placed it.
    /// </summary>
    public static void MoveByGridLayoutGroup(GameObject item, ScrollRect scroll, int column = 7)
    {
        if (!item || !scroll || !scroll.content)
        {
            return;
        }

        RectTransform content = scroll.content;
        GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();
        if (!grid || item.transform.parent != content.transform)
        {
            Move(item, scroll);
            return;
        }

        if (column <= 0)
        {
            column = ColumnCount(grid, content);
        }

        // Inactive children are skipped by the layout, so they do not take a cell.
        int index = 0;
        int count = 0;
        foreach (Transform child in content.transform)
        {
            if (child == item.transform)
            {
                index = count;
            }

            if (child.gameObject.activeSelf)
            {
                count++;
            }
        }

        int row = index / column;
        int col = index % column;
        float top = grid.padding.top + row * (grid.cellSize.y + grid.spacing.y);
        float left = grid.padding.left + col * (grid.cellSize.x + grid.spacing.x);

        // Rows needed for every active cell, in case the content was not sized to the grid.
        int rows = (count + column - 1) / column;
        float gridHeight = grid.padding.top + grid.padding.bottom + rows * grid.cellSize.y +
                           Mathf.Max(0, rows - 1) * grid.spacing.y;
        Show(scroll, top, top + grid.cellSize.y, left, left + grid.cellSize.x, gridHeight);
    }

    private static int ColumnCount(GridLayoutGroup grid, RectTransform content)
    {
        if (grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount && grid.constraintCount > 0)
        {
            return grid.constraintCount;
        }

        // Flexible grid: as many cells as fit across the content's width.
        float width = content.rect.width - grid.padding.left - grid.padding.right + grid.spacing.x;
        int fit = Mathf.FloorToInt(width / (grid.cellSize.x + grid.spacing.x));
        return Mathf.Max(1, fit);
    }

    /// <summary>
    /// Scrolls the least amount that brings [top, bottom] (and [left, right] on a horizontal
    /// scroll) inside the viewport. When the item is taller than the viewport its top wins.
    /// </summary>
    private static void Show(ScrollRect scroll, float top, float bottom, float left, float right,
        float minHeight = 0)
    {
        RectTransform viewport = Viewport(scroll);
        float offsetY = OffsetY(scroll);
        float offsetX = OffsetX(scroll);
        float height = viewport.rect.height;
        float width = viewport.rect.width;

        if (bottom > offsetY + height)
        {
            offsetY = bottom - height;
        }

        if (top < offsetY)
        {
            offsetY = top;
        }

        if (right > offsetX + width)
        {
            offsetX = right - width;
        }

        if (left < offsetX)
        {
            offsetX = left;
        }

        SetOffset(scroll, offsetY, offsetX, Mathf.Max(minHeight, bottom));
    }

    /// <summary>
    /// Puts the content's top edge offsetY above the viewport's top edge, and, when the content is
    /// wider than the viewport, its left edge offsetX left of the viewport's left edge. The
    /// normalized positions are set to match first, so the anchored position written last is the
    /// one that stands.
    /// </summary>
    private static void SetOffset(ScrollRect scroll, float offsetY, float offsetX, float minHeight = 0)
    {
        RectTransform content = scroll.content;
        RectTransform viewport = Viewport(scroll);
        Vector2 position = content.anchoredPosition;

        float rangeY = Mathf.Max(0, ContentHeight(content, minHeight) - viewport.rect.height);
        offsetY = Mathf.Clamp(offsetY, 0, rangeY);
        scroll.verticalNormalizedPosition = rangeY > 0 ? 1 - offsetY / rangeY : 1;
        // anchoredPosition is the pivot's place from the anchor point, which sits between the
        // anchors at the pivot's share of the viewport's height.
        position.y = viewport.rect.yMax + offsetY - AnchorY(content, viewport) - content.rect.yMax;

        float rangeX = Mathf.Max(0, ContentWidth(content) - viewport.rect.width);
        if (rangeX > 0)
        {
            offsetX = Mathf.Clamp(offsetX, 0, rangeX);
            scroll.horizontalNormalizedPosition = offsetX / rangeX;
            position.x = viewport.rect.xMin - offsetX - AnchorX(content, viewport) - content.rect.xMin;
        }

        content.anchoredPosition = position;
    }

    private static float AnchorY(RectTransform content, RectTransform viewport)
    {
        return viewport.rect.yMin +
               Mathf.Lerp(content.anchorMin.y, content.anchorMax.y, content.pivot.y) * viewport.rect.height;
    }

    private static float AnchorX(RectTransform content, RectTransform viewport)
    {
        return viewport.rect.xMin +
               Mathf.Lerp(content.anchorMin.x, content.anchorMax.x, content.pivot.x) * viewport.rect.width;
    }

    private static float OffsetY(ScrollRect scroll)
    {
        RectTransform content = scroll.content;
        RectTransform viewport = Viewport(scroll);
        return content.anchoredPosition.y + AnchorY(content, viewport) + content.rect.yMax - viewport.rect.yMax;
    }

    private static float OffsetX(ScrollRect scroll)
    {
        RectTransform content = scroll.content;
        RectTransform viewport = Viewport(scroll);
        return viewport.rect.xMin - content.anchoredPosition.x - AnchorX(content, viewport) - content.rect.xMin;
    }

    /// <summary>
    /// The content's parent is the window it is seen through: the Viewport child of a scroll view,
    /// or the ScrollRect itself when there is none.
    /// </summary>
    private static RectTransform Viewport(ScrollRect scroll)
    {
        RectTransform parent = scroll.content.parent as RectTransform;
        if (parent)
        {
            return parent;
        }

        return scroll.transform as RectTransform;
    }

    /// <summary>
    /// The content's own height, or more when its active children reach lower than it, as they do
    /// before a size fitter has grown it.
    /// </summary>
    private static float ContentHeight(RectTransform content, float minHeight)
    {
        float height = Mathf.Max(content.rect.height, minHeight);
        foreach (Transform child in content.transform)
        {
            RectTransform rect = child as RectTransform;
            if (!rect || !child.gameObject.activeSelf)
            {
                continue;
            }

            float bottom = content.rect.yMax - (rect.localPosition.y + rect.rect.yMin);
            height = Mathf.Max(height, bottom);
        }

        return height;
    }

    private static float ContentWidth(RectTransform content)
    {
        float width = content.rect.width;
        foreach (Transform child in content.transform)
        {
            RectTransform rect = child as RectTransform;
            if (!rect || !child.gameObject.activeSelf)
            {
                continue;
            }

            float right = (rect.localPosition.x + rect.rect.xMax) - content.rect.xMin;
            width = Mathf.Max(width, right);
        }

        return width;
    }
}
