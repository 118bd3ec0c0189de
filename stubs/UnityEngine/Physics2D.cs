// A stand-in for the Unity engine: 2D bodies and box colliders, moved by Engine.Frame.
using System;

namespace UnityEngine;

public enum ForceMode2D
{
    Impulse
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic;
    public float mass = 1;
    public float gravityScale = 1;

    /// <summary>
    /// An impulse adds force over mass to the velocity; a kinematic body takes none.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode)
    {
        if (!isKinematic)
            velocity += force * (1 / mass);
    }
}

public class Collider2D : Behaviour
{
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    /// <summary>
    /// Boxes span position +- size x |scale| / 2.
    /// </summary>
    internal bool Overlaps(BoxCollider2D other)
    {
        Vector3 a = transform.position, b = other.transform.position;
        Vector2 sa = transform.lossyScale, sb = other.transform.lossyScale;
        return Math.Abs(a.x - b.x) * 2 < size.x * Math.Abs(sa.x) + other.size.x * Math.Abs(sb.x)
            && Math.Abs(a.y - b.y) * 2 < size.y * Math.Abs(sa.y) + other.size.y * Math.Abs(sb.y);
    }
}
