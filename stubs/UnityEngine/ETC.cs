// Stand-in for the Easy Touch Controls joysticks (not served by any registry): the host holds a
// stick at (x, y), which sets the axes and fires onMove every frame; releasing it zeroes the axes
// and fires onMoveEnd and onTouchUp.
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public float axisValue;
}

public class ETCJoystick : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis(), axisY = new ETCAxis();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent(), onTouchUp = new UnityEvent();
    bool held, released;
    Vector2 stick;

    /// <summary>Host-side: holds the stick at (x, y) until released.</summary>
    public void Hold(float x, float y)
    {
        held = true;
        stick = new Vector2(x, y);
    }

    /// <summary>Host-side: lets the stick go.</summary>
    public void Release()
    {
        released = held;
        held = false;
    }

    void Update()
    {
        if (held)
        {
            axisX.axisValue = stick.x;
            axisY.axisValue = stick.y;
            onMove.Invoke(stick);
        }
        else if (released)
        {
            released = false;
            axisX.axisValue = axisY.axisValue = 0;
            onMoveEnd.Invoke();
            onTouchUp.Invoke();
        }
    }
}

public static class ETCInput
{
    public static ETCJoystick GetControlJoystick(string name) => GameObject.Find(name)?.GetComponent<ETCJoystick>();
}
