using UnityEngine;

public class ForceWaveMove : MonoBehaviour {

    public string belongsTo;
    public Vector2 direction;
    public float speed = 10;
    public float widening = 3;

    /// <summary>
    /// Angle in degrees, counterclockwise from the x axis.
    /// </summary>
    public void SetAngle(float angle)
    {
        direction = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    /// <summary>
    /// The wave travels along its direction and widens, so a far target meets a wider, weaker wave.
    /// </summary>
    void Update () {
        transform.position = (Vector2)transform.position + direction * (speed * Time.deltaTime);
        transform.localScale = new Vector2(transform.localScale.x, transform.localScale.y + widening * Time.deltaTime);
    }
}
