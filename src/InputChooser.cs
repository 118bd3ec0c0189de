/*
 * Assigns input devices to players in join order. The first mouse click or full joystick axis
 * press claims that device for the next PlayerPush in players. Once every slot is filled it
 * unfreezes all players, starts the Globals timer, shows "Start!" and disables itself, so joining
 * happens once.
 */
using UnityEngine;

public class InputChooser : MonoBehaviour {
    public PlayerPush[] players;
    int index;
    /// <summary>
    /// Each flag lets a device be claimed only once.
    /// </summary>
    bool mouseFree = true;
    bool controller1Free = true;
    bool controller2Free = true;

	// Use this for initialization
	void Start () {
	}
	
    // Update is called once per frame
	void Update () {
	    if (mouseFree && Input.GetMouseButtonUp(0))
        {
            mouseFree = false;
            // index increments after the lookup, so it counts the players who have joined. Several
            // devices pressed in one frame each take the next slot.
            players[index++].Activate(PlayerPush.InputMode.Mouse);
        }
        if (controller1Free)
        {
            if(Input.GetAxis("Joystick 1 axis left") == 1 || Input.GetAxis("Joystick 1 axis right") == 1)
            {
                controller1Free = false;
                players[index++].Activate(PlayerPush.InputMode.Controller1);
            }
        }
        if (controller2Free)
        {
            if (Input.GetAxis("Joystick 2 axis left") == 1 || Input.GetAxis("Joystick 2 axis right") == 1)
            {
                controller2Free = false;
                players[index++].Activate(PlayerPush.InputMode.Controller2);
            }
        }
        if (index == players.Length)
        {
            foreach (PlayerPush player in players)
            {
                // This reverses the frozen, locked state that PlayerPush.Awake sets.
                player.rigidBody.isKinematic = false;
                player.controllerLock = false;
            }
            Globals.instance.StartCoroutine(Globals.instance.Timer());
            ShowMessage.Show("Start!");
            this.enabled = false;

        }
	}
}
