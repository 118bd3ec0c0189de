using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowMessage : MonoBehaviour {

    static ShowMessage showMessage;
    public Text text;
    public float secondsToShow = 2;

    void Awake()
    {
        showMessage = this;
    }

    /// <summary>
    /// Puts the message on the scene's text; a newer message replaces it and restarts the delay.
    /// </summary>
    public static void Show(string message)
    {
        showMessage.StopAllCoroutines();
        showMessage.text.text = message;
        showMessage.StartCoroutine(showMessage.Clear());
    }

    IEnumerator Clear()
    {
        yield return new WaitForSeconds(secondsToShow);
        text.text = string.Empty;
    }
}
