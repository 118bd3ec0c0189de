using System.Collections;
using UnityEngine;

public class Destroyer : MonoBehaviour {

    public float secondsToLive = 1;
	// Use this for initialization
	void Start () {
        StartCoroutine(DestroyAfterSeconds(secondsToLive));
	}

    // Update is called once per frame
    void Update () {
	    
	}
    /// <summary>
    /// Removes the object after the delay; a zero or negative delay destroys it on the next frame.
    /// </summary>
    IEnumerator DestroyAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }

}
