/*
 * Moves an aiming child of the player inside a circle of the given radius. It reads the input axes
 * chosen from the parent PlayerPush's mode and rotates the child to point along its local offset.
 * When the child crosses local x = 0, it mirrors the x scale of its parent and grandparent so the
 * character faces the aim. Init runs in Start and again in OnEnable, because PlayerPush.Activate
 * sets the mode and only then enables this component.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
    string axisX;
    string axisY;
    public float radius = 2;
    /// <summary>
    /// -1 inverts the vertical axis for both joystick modes.
    /// </summary>
    int mirrorer = 1;
    /// <summary>
    /// The flip check toggles this to -1 when the aim moves to positive x and back to 1 when it
    /// returns to negative x.
    /// </summary>
    int orientation = 1;

    // Use this for initialization
    void Start () {
        Init();
    }

    private void Init()
    {
        PlayerPush.InputMode mode = GetComponentInParent<PlayerPush>().mode;
        // For InputMode.None no branch matches, and the axis names keep their previous values.
        if (mode == PlayerPush.InputMode.Mouse)
        {
            axisX = "Mouse X";
            axisY = "Mouse Y";
        }
        if (mode == PlayerPush.InputMode.Controller1)
        {
            axisX = "Joystick 1 axis X";
            axisY = "Joystick 1 axis Y";
            mirrorer= -1;
        }
        if (mode == PlayerPush.InputMode.Controller2)
        {
            axisX = "Joystick 2 axis X";
            axisY = "Joystick 2 axis Y";
            mirrorer = -1;
        }
    }

    private void OnEnable()
    {
        Init();
    }

    // Update is called once per frame
    void Update () {
        if ((transform.localPosition.x > 0 && orientation > 0) || (transform.localPosition.x < 0 && orientation < 0))
        {
            transform.parent.parent.localScale = new Vector2(transform.parent.localScale.x * (-1), transform.parent.parent.localScale.y);
            transform.parent.localScale = new Vector2((transform.parent.localScale.x * (-1)), transform.parent.localScale.y);
            orientation *= -1;
        }
        Vector2 pos = new Vector2(transform.localPosition.x + Input.GetAxis(axisX),
                                  transform.localPosition.y + (Input.GetAxis(axisY)*mirrorer));
        float angle=Mathf.Atan2(pos.y, pos.x);
        // Each axis is limited separately, with x tested against the current y and y against the
        // current x. Example with radius 2: local (1.5, 0) plus input x 1 gives (2.5, 0); 6.25 >
        // 4, so x becomes cos(0) * 2 = 2.
        if(Mathf.Pow(pos.x,2)+Mathf.Pow(transform.localPosition.y,2)>Mathf.Pow(radius,2))
        {
            pos.x = Mathf.Cos(angle) * radius;
        }
        if(Mathf.Pow(transform.localPosition.x,2)+Mathf.Pow(pos.y,2)>Mathf.Pow(radius,2))
        {
            pos.y = Mathf.Sin(angle) * radius;
        }
        transform.localPosition = pos;
        // The rotation uses the angle taken before the limiting, which keeps the same direction.
        transform.eulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
    }
}
