// Stand-in of FingerGestures: the finger type that UI_Game_OP.cs names in its handlers (it reads touches from Input itself).
public class FingerGestures
{
    public class Finger { }
}
