/*
 * Each time it is enabled, it resizes its RectTransform to fit the active children of its
 * GridLayoutGroup. The column count comes from the current width and the cell width. The row count
 * covers the remaining children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleGrid : MonoBehaviour
{
    RectTransform rect;
    Transform transform;
    private void OnEnable()
        {
            rect = GetComponent<RectTransform>();
            transform = GetComponent<Transform>();

            // Only active children are counted, since inactive ones take no grid cell.
            int childs = 0;

            for (int i = 0; i < transform.childCount; i++) {
                if (transform.GetChild(i).gameObject.activeSelf) {
                    childs++;
                }
            }

            

        float tw = rect.sizeDelta.x;
            float th = rect.sizeDelta.y;

            GridLayoutGroup gridLayout = GetComponent<GridLayoutGroup>();

            float w = gridLayout.cellSize.x;
            float h = gridLayout.cellSize.y;

            // Columns are truncated. Example: width 500 and cell width 100 give 5 columns. With 7
            // children, rows are ceil(7/5) = 2.
            int cellAmountWidth = (int)(tw / w);
            int cellAmountHeight = Mathf.CeilToInt((float)childs / (float)cellAmountWidth);

            Debug.Log("tw: " + tw + "th: " + th);
            Debug.Log("w: " + w + "h: " + h);
            Debug.Log("col: " + cellAmountWidth + "row: " + cellAmountHeight);

            RectOffset rectOffset = gridLayout.padding;
            Vector2 spacing = gridLayout.spacing;

            float W = 0;
            float H = 0;

            // With fewer children than columns, the width shrinks to just those cells.
            if (childs < cellAmountWidth) {
                cellAmountWidth = childs;
            }

            #region W

                // Example: 5 columns of 100, spacing 10 and padding 5 on each side give 500 + 40 +
                // 10 = 550.
                W = cellAmountWidth * w + spacing.x * (cellAmountWidth - 1) + rectOffset.left + rectOffset.right;

            #endregion

            #region H

                // Example: 2 rows of 100, spacing 10 and padding 5 on each side give 200 + 10 + 10
                // = 220.
                H = cellAmountHeight * h + spacing.y * (cellAmountHeight - 1) + rectOffset.top + rectOffset.bottom;

            #endregion

            rect.sizeDelta = new Vector2(W, H);

            Debug.Log("W: " + W + "H: " + H);

    }
}
