/*
 * Button handlers for the menu: each loads a scene by its build index or quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenueScript : MonoBehaviour {
    public Button vsMode;
    public Button exitText;

    // Use this for initialization
    void Start () {
        // GetComponent is called on the assigned buttons themselves, so both fields must be set in
        // the inspector.
        vsMode = vsMode.GetComponent<Button>();
        exitText = exitText.GetComponent<Button>();
    }

    public void startvsMode()
    {
        Application.LoadLevel(1);
    }
    public void startSurvival()
    {
        Application.LoadLevel(3);
    }
    public void startDestruction()
    {
        Application.LoadLevel(4);
    }
    public void controls()
    {
        Application.LoadLevel(2);
    }

    public void ExitPress()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
