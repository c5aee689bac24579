using UnityEngine;

/// <summary>
/// The part of a popup that slides in and out.
/// </summary>
public class MainPanel : MonoBehaviour {
}
