// A stand-in for the Unity engine: the UI components the game sets, with nothing drawn.
using System;

namespace UnityEngine.UI;

public class Button : Behaviour
{
}

public class Slider : Behaviour
{
    float current;

    /// <summary>
    /// Kept in 0..1.
    /// </summary>
    public float value
    {
        get { return current; }
        set { current = Math.Clamp(value, 0, 1); }
    }
}

public class Text : Behaviour
{
    public string text = string.Empty;
}
