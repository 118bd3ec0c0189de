using System.Collections;
using UnityEngine;

public class RespawnDelay : MonoBehaviour {

    public GameObject player;
    public float delay = 2;

    void Start () {
        StartCoroutine(Respawn());
    }

    /// <summary>
    /// Puts the player back at its start, at the top of the view, still and ready to push again.
    /// </summary>
    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(delay);
        PlayerPush pp = player.GetComponent<PlayerPush>();
        player.transform.position = new Vector2(pp.startPosX, Globals.getEndY());
        pp.rigidBody.velocity = new Vector2(0, 0);
        player.GetComponent<Death>().isDying = false;
        pp.controllerLock = false;
        pp.StartCoroutine(pp.FillSlider(1));
    }
}
