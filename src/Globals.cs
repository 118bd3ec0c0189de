/*
 * Holds match state that other scripts share through the static instance property, which finds the
 * scene's Globals on first use and caches it. The state covers the mode flags, the time counter,
 * per-player scores and the gameOver flag that PlayerPush and Death read and set. In versus mode
 * Timer counts time down to zero and then sets gameOver. In survival and destruction it counts up
 * once a second until gameOver. The static helpers derive playfield bounds from the main camera's
 * orthographic size, with width twice the height.
 */
using System.Collections;
using UnityEngine;

public class Globals : MonoBehaviour {
    static Globals globals;
    public bool muteSFX;
    public bool gameOver = false;
    public int score;
    public bool survival = false;
    public bool destruction = false;
    public int blockSize = 64;
    public string player1Controls = string.Empty;
    public string player2Controls = string.Empty;
    public int time = 90;
    /// <summary>
    /// Death increments the entry at the dying player's playerID, and ScoreManager shows entries 0
    /// and 1.
    /// </summary>
    public int[] scores = new int[] { 0, 0 };

    void Start()
    {
        if (survival || destruction)
        {
            // In survival and destruction the counter runs upward from zero, and Timer resets it
            // again as well.
            time = 0;
        }
    }
    public IEnumerator Timer()
    {
        if (!survival && !destruction)
        {
            // With time = 90, the loop waits 90 times for one second each and then sets gameOver,
            // unless StopAllCoroutines ends it first.
            while (time > 0)
            {
                yield return new WaitForSeconds(1);
                time--;
            }
            gameOver = true;
        }
        else
        {
            time = 0;
            while (!gameOver)
            {
                yield return new WaitForSeconds(1);
                time++;
            }
        }
    }
    public IEnumerator BackToMenu(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Application.LoadLevel(0);
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }


        // Any control string that is still empty is polled again every frame.
        if (player1Controls.CompareTo(string.Empty) == 0)
        {
            player1Controls = listenControllers();
        }
        if (player2Controls.CompareTo(string.Empty) == 0)
        {
            player2Controls = listenControllers();
        }


    }
    string listenControllers()
    {
        return string.Empty;
    }
    public static Globals instance
    {
        get
        {
            // Unity's bool conversion treats a destroyed object as false, so a destroyed instance
            // is looked up again.
            if (!globals)
            {
                globals = FindObjectOfType(typeof(Globals)) as Globals;
                if (!globals)
                {
                    Debug.LogError("There needs to be one active Globals script on a GameObject in your scene.");
                }
            }
            return globals;
        }
    }
    public static float getWidth()
    {
        // Example: orthographic size 5 gives width 20 and height 10, so x runs from -10 to 10 and
        // y from -5 to 5.
        return Camera.main.orthographicSize * 4;
    }
    public static float getHeight()
    {
        return Camera.main.orthographicSize * 2;
    }
    public static float getEndX()
    {
        return getWidth() / 2;
    }
    public static float getOriginX()
    {
        return -getEndX();
    }
    public static float getEndY()
    {
        return getHeight() / 2;
    }
    public static float getOriginY()
    {
        return -getEndY();
    }
}
