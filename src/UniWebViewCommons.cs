using UnityEngine;
#pragma warning disable 1591
#pragma warning disable 1587

/// <summary>
/// Edges for swipe gestures or toolbar position.
/// </summary>
public enum UniWebViewTransitionEdge {
    /// <summary>
    /// None means no edge, so no swipe gesture or edge transition applies.
    /// </summary>
    None,
    Top,
    Left,
    Bottom,
    Right
}

/// <summary>
/// Toolbar position. Top or bottom.
/// </summary>
public enum UniWebViewToolbarPosition {
    Top,
    Bottom
}
