/*
 * A physics object that force waves push. Every frame its horizontal velocity is multiplied by
 * accellerationRelative and then has accellerationAbsolute added. A ForceWave trigger applies an
 * impulse along the wave's direction, weaker for taller waves, and further waves are then ignored
 * for 0.2 seconds. If the object also carries a PlayerPush, waves fired by that same player are
 * ignored.
 */
using System.Collections;
using UnityEngine;

public class LevelObject : MonoBehaviour {

    Rigidbody2D rb;
    public bool useGravity;
    public float maxForce = 500f;
    public float accellerationRelative = 1f;
    public float accellerationAbsolute = 0;
    public float minimumDivider = 8;

    bool IsPushed;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // The gravity scale is kept only when useGravity is set, and is zero otherwise.
        rb.gravityScale = useGravity ? rb.gravityScale : 0;
    }
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	    if(rb==null)
        {
            return;
        }
        // With the defaults 1 and 0 the velocity is unchanged; a factor below 1 reduces horizontal
        // speed every frame.
        rb.velocity = new Vector2(rb.velocity.x * accellerationRelative + accellerationAbsolute, rb.velocity.y);

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (IsPushed)
            return;
        if ((other.tag != "ForceWave"))
            return;
        
        PlayerPush pp = GetComponent<PlayerPush>();
        if (pp != null)
        {
            string owner = other.GetComponent<ForceWaveMove>().belongsTo;
            if (pp.playerName == owner)
                return;

        }

        float ySize = other.transform.localScale.y;
        // Example with maxForce 500 and minimumDivider 8: a y scale of 2 gives 250; a scale of 20
        // gives 25, raised to 62.5; a scale of 0.5 gives 1000, capped at 500.
        float force=Mathf.Clamp(maxForce/ySize,maxForce/minimumDivider,maxForce);
        rb.AddForce(other.GetComponent<ForceWaveMove>().direction * force, ForceMode2D.Impulse);
        StartCoroutine(MakePushable());

    }
    IEnumerator MakePushable()
    {
        IsPushed = true;
        yield return new WaitForSeconds(0.2f);
        IsPushed = false;
    }
}
