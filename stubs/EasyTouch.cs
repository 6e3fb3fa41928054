// Stand-in for the EasyTouch plugin: only the types that Finger.cs names.
public class BaseFinger
{
}

public class EasyTouch
{
    public enum GestureType { Tap, LongTap, Drag, Swipe, Pinch, Twist, None }
    public enum SwipeDirection { None, Left, Right, Up, Down, Other }
}
