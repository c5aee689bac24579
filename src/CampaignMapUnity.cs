using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map that holds the level buttons and scrolls where it is larger than the screen. A scroll
/// percent of 0 shows the map's left or bottom edge, 1 its right or top edge; the map's centre is
/// its origin.
/// </summary>
public class CampaignMapUnity : MonoBehaviour
{
    public MapScrollType mapScrollType;
    public GameObject FinalDot;
    public Transform map;
    public float mapWidth = 1280;
    public float mapHeight = 720;

    private Vector2 scrollPercent;
    private Vector2 screenSize = new Vector2(1280, 720);

    public void SetCollider()
    {
        GetComponent<BoxCollider>().size = new Vector3(mapWidth, mapHeight, 0);
    }

    public List<LevelButtonNew> GetLevelButtonList()
    {
        return new List<LevelButtonNew>(map.GetComponentsInChildren<LevelButtonNew>());
    }

    public void Resize()
    {
        screenSize = new Vector2(GuiBase.GetUIRootWidth(), GuiBase.GetUIRootHeight());
        SetScrollPercent(scrollPercent.x, scrollPercent.y);
    }

    public Vector2 GetScreenSizePercent()
    {
        return new Vector2(Mathf.Min(1, screenSize.x / mapWidth), Mathf.Min(1, screenSize.y / mapHeight));
    }

    public float GetCurrentMapWidth()
    {
        return mapWidth;
    }

    public float GetCurrentMapHeight()
    {
        return mapHeight;
    }

    public float GetCurrentMapXOffset()
    {
        return map.localPosition.x;
    }

    public float GetCurrentMapYOffset()
    {
        return map.localPosition.y;
    }

    /// <summary>
    /// A null axis keeps its percent.
    /// </summary>
    public void SetScrollPercent(float? x, float? y = null)
    {
        scrollPercent = new Vector2(Mathf.Clamp01(x ?? scrollPercent.x), Mathf.Clamp01(y ?? scrollPercent.y));
        map.localPosition = GetMapPosition(scrollPercent);
    }

    private Vector3 GetMapPosition(Vector2 percent)
    {
        return new Vector3(-GetFreeSpace(mapWidth, screenSize.x) * (percent.x - 0.5f), -GetFreeSpace(mapHeight, screenSize.y) * (percent.y - 0.5f), 0);
    }

    private static float GetFreeSpace(float mapSize, float screenSize)
    {
        return Mathf.Max(0, mapSize - screenSize);
    }

    private static float GetPercent(float point, float mapSize, float screenSize)
    {
        float free = GetFreeSpace(mapSize, screenSize);
        return free == 0 ? 0.5f : Mathf.Clamp01(point / free + 0.5f);
    }

    /// <summary>
    /// Centres the map on a world position as far as its edges allow, and moves the scroll bars
    /// to match.
    /// </summary>
    public void SetScrollAbsolute(Vector3 position, bool instant)
    {
        Vector3 point = position - map.position;
        Vector2 percent = new Vector2(GetPercent(point.x, mapWidth, screenSize.x), GetPercent(point.y, mapHeight, screenSize.y));
        if (instant)
        {
            SetScrollPercent(percent.x, percent.y);
        }
        else
        {
            scrollPercent = percent;
            TweenPosition.Begin(map.gameObject, 0.5f, GetMapPosition(percent));
        }
        WorldMapLogic.SetHorizontalScrollValue(percent.x);
        WorldMapLogic.SetVerticalScrollValue(1 - percent.y);
    }

    public void ScrollToObject(GameObject target)
    {
        SetScrollAbsolute(target.transform.position, false);
    }
}
