/// <summary>
/// Enums for trunk kinds (main, normal, thorn) and piece kinds (four-point, switch).
/// </summary>
public enum eTreeTrunkType
{
    MainTrunk,
    Normal,
    Thorn,
}

public enum eTreePieceType
{
    Four_Point,
    Switch,
}
