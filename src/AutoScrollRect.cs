using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Helpers for buttons and scrolling lists.
/// </summary>
public static class AutoScrollRect
{
    /// <summary>
    /// Makes action the button's only click listener, replacing any set before, so calling it again
    /// on each entry never stacks listeners.
    /// </summary>
    public static void SetButtonAction(Button button, UnityAction action)
    {
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    /// <summary>
    /// Adds an entry for that event to the object's EventTrigger, adding the trigger if missing.
    /// </summary>
    public static void SetButtonAction(GameObject go, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = go.AddComponent<EventTrigger>();
        }

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(action);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Sets the grid's height to hold rows rows of cells, spacing between them.
    /// </summary>
    public static void SetFitHeight(GameObject grid, int rows)
    {
        RectTransform rt = grid.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, FitHeight(grid, rows));
    }

    /// <summary>
    /// As above, but never shorter than the scroll view, so a short list still fills it.
    /// </summary>
    public static void SetFitHeight(GameObject grid, int rows, ScrollRect scroll)
    {
        float height = FitHeight(grid, rows);
        float view = scroll.GetComponent<RectTransform>().rect.height;
        if (height < view)
        {
            height = view;
        }

        RectTransform rt = grid.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
    }

    /// <summary>
    /// Scrolls the list back to its top: the grid's top edge goes back to the top of its parent.
    /// </summary>
    public static void ResetVerticalPosition(GridLayoutGroup grid)
    {
        Vector3 pos = grid.transform.localPosition;
        pos.y = 0;
        grid.transform.localPosition = pos;
    }

    private static float FitHeight(GameObject grid, int rows)
    {
        GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
        if (rows <= 0)
        {
            return 0;
        }
        return rows * layout.cellSize.y + (rows - 1) * layout.spacing.y;
    }
}
