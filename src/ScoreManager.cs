using UnityEngine;

public class ScoreManager : MonoBehaviour {
    public int score1;
    public int score2;
    public UnityEngine.UI.Text score1Text;
    public UnityEngine.UI.Text score2Text;

    /// <summary>
    /// Unity only calls OnGUI with that exact casing, so this is never invoked by the engine.
    /// </summary>
    void OnGui()
    {
        score1Text.text = score1.ToString();
        score2Text.text = score2.ToString();
    }
}
