//操作输入的枚举

public enum eDirect
{
    /// <summary>
    /// The four axis directions come first, then the four diagonals.
    /// </summary>
    UP,
    Down,
    Left,
    Right,
    LeftUp,
    LeftDown,
    RightUp,
    RightDown,
}

public enum MyFingerPhase
{
    None,
    Stationary,
    Moving,
}
