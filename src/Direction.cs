/// <summary>
/// Eight directions: the four sides and the four diagonal corners.
/// </summary>
public enum Direction {
    Right,
    Left,
    Top,
    Bottom,
    BottomLeft,
    BottomRight,
    TopLeft,
    TopRight
};
