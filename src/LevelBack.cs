/// <summary>
/// Callback signature that takes one int level value and returns nothing.
/// </summary>
public delegate void LevelBack(int _level);
