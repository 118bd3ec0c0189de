/*
 * Copies both entries of the Globals scores array into the two labels on every OnGUI call, which
 * can run several times per frame.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {
    public int score1;
    public int score2;
    public UnityEngine.UI.Text score1Text;
    public UnityEngine.UI.Text score2Text;

    void OnGUI()
    {
        score1 = Globals.instance.scores[0];
        score2 = Globals.instance.scores[1];
        score1Text.text = score1.ToString();
        score2Text.text = score2.ToString();
    }
}
