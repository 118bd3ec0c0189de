/*
 * Destroys the GameObject it sits on once its coroutine has waited the given seconds.
 */
using System.Collections;
using UnityEngine;

public class Sticky : MonoBehaviour {

    public IEnumerator DestroyAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
