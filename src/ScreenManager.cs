/*
 * Polls the screen size every frame and calls onScreenSizeChanged once for each change; the size
 * read in Start is the baseline, so a resize before the first Update still fires.
 */
using System;
using UnityEngine;

/// <summary>
/// Calls onScreenSizeChanged when the screen's size changes.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// May stay null; Update then only records the new size.
    /// </summary>
    public Action onScreenSizeChanged;

    private int width;
    private int height;

    private void Start()
    {
        width = Screen.width;
        height = Screen.height;
    }

    private void Update()
    {
        if (width != Screen.width || height != Screen.height)
        {
            width = Screen.width;
            height = Screen.height;
            if (onScreenSizeChanged != null)
            {
                onScreenSizeChanged();
            }
        }
    }
}
