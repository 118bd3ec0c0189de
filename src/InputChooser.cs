using UnityEngine;

/// <summary>
/// Hands out input devices to players in the order they first press: left mouse button, controller
/// 1 trigger or controller 2 trigger. Each device is taken at most once.
/// </summary>
public class InputChooser : MonoBehaviour {
    public PlayerPush[] players;
    int index;
    bool mouse = true;
    bool c1 = true;
    bool c2 = true;

	// Use this for initialization
	void Start () {
	}
	
    // Update is called once per frame
	void Update () {
	    if (mouse && Input.GetMouseButtonUp(0))
        {
            mouse = false;
            players[index++].Activate(PlayerPush.InputMode.Mouse);
        }
        if (c1)
        {
            if(Input.GetAxis("Joystick 1 axis left") == 1 || Input.GetAxis("Joystick 1 axis right") == 1)
            {
                c1 = false;
                players[index++].Activate(PlayerPush.InputMode.Controller1);
            }
        }
        if (c2)
        {
            if (Input.GetAxis("Joystick 2 axis left") == 1 || Input.GetAxis("Joystick 2 axis right") == 1)
            {
                c2 = false;
                players[index++].Activate(PlayerPush.InputMode.Controller2);
            }
        }
        // Once every player has a device, physics and input are released together and the match
        // timer starts; disabling this stops further assignment.
        if (index == players.Length)
        {
            foreach (PlayerPush x in players)
            {
                x.rigidBody.isKinematic = false;
                x.controllerLock = false;
            }
            Globals.instance.StartCoroutine(Globals.instance.Timer());
            ShowMessage.Show("Start!");
            this.enabled = false;

        }
	}
}
