/*
 * Places child items in a snake-shaped grid. AddItem turns each new item's index into a row and
 * column, flips the column on odd rows, and sets the item's local position. ClearAll destroys
 * every tracked item and starts the numbering over.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蛇形排列的格子（转盘奖励）：第一行从左到右，第二行从右到左，依次往下。
/// </summary>
public class SnakeGrid : MonoBehaviour
{
    public int m_column = 4;
    public Vector2 m_cellSize = new Vector2(120f, 120f);

    private readonly List<Transform> m_items = new List<Transform>();

    public void AddItem(Transform item)
    {
        // m_column must be above zero. With 4 columns, index 5 gives row 1 and col 1, which is
        // flipped to col 2, so the position is (240, -120).
        int index = m_items.Count;
        m_items.Add(item);
        item.SetParent(transform);
        item.localScale = Vector3.one;
        item.gameObject.SetActive(true);
        int row = index / m_column;
        int col = index % m_column;
        if (row % 2 == 1)
        {
            col = m_column - 1 - col;
        }
        // Rows run downward from the local origin, so y is negative for every row after the first.
        item.localPosition = new Vector3(col * m_cellSize.x, -row * m_cellSize.y, 0f);
    }

    public void ClearAll()
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i] != null)
            {
                Destroy(m_items[i].gameObject);
            }
        }
        // Items already destroyed elsewhere are skipped, and the emptied list makes the next
        // AddItem start again at index 0.
        m_items.Clear();
    }
}
