/// <summary>
/// Five enums whose members carry explicit values starting at zero, so stored integers map to fixed
/// members.
/// </summary>
public enum AxisOptions
{
    Both = 0,
    Horizontal = 1,
    Vertical = 2
}

public enum Direction
{
    Fix = 0,
    Positive = 1,
    Negative = 2
}

public enum ImageType
{
    Seamless = 0,
    Instance = 1
}

public enum JoystickType
{
    Fixed = 0,
    Floating = 1,
    Dynamic = 2
}

public enum MoveType
{
    OverTime = 0,
    FollowTransform = 1
}
