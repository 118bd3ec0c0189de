/*
 * Handles a player touching a trigger tagged Lava. In survival or destruction mode each touch
 * costs a life; when none remain, the touch ends the match, returns to the menu later through the
 * Globals object, and leaves a death effect that will not respawn the player. Otherwise, in any
 * mode, the player is locked and knocked down one unit, its charge slider is emptied, a death
 * effect that is handed the player is spawned, and the scores entry at its playerID goes up by
 * one.
 */
using UnityEngine;


public class Death : MonoBehaviour {

    public GameObject deathPrefab;
    PlayerPush pp;
    public bool isDying;
    public int lives = 1;
    // Use this for initialization
	void Start () {
        pp = GetComponent<PlayerPush>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void OnTriggerEnter2D(Collider2D col)
    {
        // isDying stays set after handling, so later overlaps are ignored while it is true.
        if (isDying)
            return;

        if (col.tag == "Lava")
        {
            if (Globals.instance.survival || Globals.instance.destruction)
            {
                // With the default lives = 1, the first lava touch in these modes brings lives to
                // 0 and ends the match.
                lives--;
                if (lives <= 0)
                {
                    Globals.instance.gameOver = true;
                    // Stopping the Globals coroutines also stops Timer, so the time counter
                    // freezes before BackToMenu is started on the same object.
                    Globals.instance.StopAllCoroutines();
                    Globals.instance.StartCoroutine(Globals.instance.BackToMenu(2.5f));
                    var finalDeathEffect = Instantiate(deathPrefab) as GameObject;
                    // RespawnDelay is disabled on this last effect, and its player field is not
                    // assigned.
                    finalDeathEffect.GetComponent<RespawnDelay>().enabled = false;
                    Vector2 dropPosition = transform.position;
                    dropPosition.y--;
                    finalDeathEffect.transform.position = dropPosition;
                    // The player ends up two units below its old position, one unit below the
                    // effect.
                    dropPosition.y--;

                    transform.position = dropPosition;
                    isDying = true;
                    this.enabled = false;
                    return;
                }
            }
            // Reached in versus mode, and in survival or destruction while lives remain.
            isDying = true;
            pp.controllerLock = true;
            pp.slider.value = 0;
            pp.StopAllCoroutines();
            var deathEffect = Instantiate(deathPrefab) as GameObject;
            Vector2 deathPosition = transform.position;
            deathPosition.y--;
            deathEffect.transform.position = deathPosition;
            deathEffect.GetComponent<RespawnDelay>().player = gameObject;
            // Velocity is zeroed so physics does not carry the player away from the new position.
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            transform.position = deathPosition;
            Globals.instance.scores[pp.playerID]++;


            foreach (Sticky sticky in GetComponentsInChildren<Sticky>())
            {
                // Each Sticky child removes itself after 0.1 seconds through its own coroutine.
                sticky.StartCoroutine(sticky.DestroyAfterSeconds(0.1f));
            }
        }
    }

    
}
