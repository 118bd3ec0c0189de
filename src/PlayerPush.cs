/*
 * Controls one player. While unlocked, the assigned input fires a push once the charge slider is
 * full. A push launches the player away from the aiming child ForceVector, spawns a force wave
 * pointing the other way and labelled with this player's name, then refills the slider over
 * several frames. Awake leaves players frozen and locked until InputChooser calls Activate and
 * releases them. When Globals reports game over, a player is frozen again and loses its
 * BoxCollider2D and Death handling. Every frame the player is clamped to the camera area and
 * bounces off its edges with reduced speed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPush : MonoBehaviour
{
    public float force = 20;
    public Rigidbody2D rigidBody;
    Animator anim;
    public InputMode mode;
    Transform forceVector;
    /// <summary>
    /// Besides Awake, Death sets this when the player dies, and Update sets it on game over.
    /// </summary>
    public bool controllerLock = false;

    /// <summary>
    /// At 0.02 per frame, refilling from 0 to 1 takes 50 frames.
    /// </summary>
    public float sliderFillSpeed = 0.02f;
    public float startPosX;
    public string playerName = "Player1";
    public int playerID = 1;
    public GameObject forceWave;
    public GameObject forceAllDirection;
    public GameObject forceSingleDirection;
    public Slider slider;
    public AudioSource sound;
    public float bounciness = 0.25f;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        forceVector = transform.FindChild("ArrowContainer").FindChild("ForceVector");
        anim = GetComponent<Animator>();
        sound = GetComponentInChildren<AudioSource>();
        // None matches no case in Update, so no push is possible before Activate.
        mode = InputMode.None;
        rigidBody.isKinematic = true;
        // FollowMouse stays off until Activate has set the mode; enabling it then runs its
        // OnEnable, which reads the new mode.
        GetComponentInChildren<FollowMouse>().enabled = false;
        controllerLock = true;
    }
    public void Activate(InputMode imode)
    {
        mode = imode;
        GetComponentInChildren<FollowMouse>().enabled = true;
    }
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Globals.instance.gameOver)
        {
            controllerLock = true;
            rigidBody.isKinematic = true;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Death>().enabled = false;
        }
        if (!controllerLock)
        {
            switch (mode)
            {
                case InputMode.Mouse:
                    {
                        if (Input.GetMouseButton(0))
                        {
                            // Holding the button starts a Push every frame. Push sets the slider
                            // to 0 before its first yield, so only one push passes the full-slider
                            // check.
                            StartCoroutine(Push());
                        }
                    }
                    break;
                case InputMode.Controller1:
                    {
                        if(Input.GetAxis("Joystick 1 axis left") == 1 || Input.GetAxis("Joystick 1 axis right") == 1)
                        {
                            StartCoroutine(Push());
                        }
                    }
                    break;
                case InputMode.Controller2:
                    {
                        if (Input.GetAxis("Joystick 2 axis left") == 1 || Input.GetAxis("Joystick 2 axis right") == 1)
                        {
                            StartCoroutine(Push());
                        }
                    }
                    break;
            }
        }
        Clamp();
    }
    void Clamp()
    {
        float size = Camera.main.orthographicSize;
        // Example: size 5 keeps x within -8.5 to 8.5 and y within -4.5 to 4.5.
        float xlow = -size * 2 + 1.5f;
        float xhigh = size * 2 - 1.5f;
        float ylow = -size + 0.5f;
        float yhigh = size - 0.5f;
        Vector2 pos = new Vector2(
        Mathf.Clamp(transform.position.x, xlow, xhigh),
        Mathf.Clamp(transform.position.y, ylow, yhigh));
        transform.position=pos;
        // A position equals a bound exactly only after being clamped to it. The velocity on that
        // axis is then reversed and scaled, so 10 becomes -2.5 with bounciness 0.25.
        if (transform.position.x == xlow || transform.position.x == xhigh)
            rigidBody.velocity = new Vector2(-rigidBody.velocity.x * bounciness, rigidBody.velocity.y);
        if (transform.position.y == ylow || transform.position.y == yhigh)
        {
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, -rigidBody.velocity.y*bounciness);
        }
        if (rigidBody.mass < 1)
        {
            // Mass is kept at 1 or more.
            rigidBody.mass = 1;
        }
    }

    IEnumerator Push()
    {

        if (slider.value < 1)
         yield break;

        slider.value = 0;
        if (anim != null)
        {
            anim.SetTrigger("Attack");
            // With an Animator, the force is applied one frame after the Attack trigger.
            yield return null;
        }
        Vector2 direction = transform.position - forceVector.position;
        float angle = Mathf.Atan2(direction.y, direction.x);
        // This gives a unit vector in the push direction. If the two positions coincide, Atan2(0,
        // 0) is 0 and the push goes along +x.
        direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        rigidBody.AddForce(direction * force, ForceMode2D.Impulse);
        SpawnForceWave(angle, direction);
        // FillSlider(1) adds sliderFillSpeed each frame until a total of 1 has been added.
        StartCoroutine(FillSlider(1));
    }
    public IEnumerator FillSlider(float value)
    {
        while (value > 0)
        {
            slider.value += sliderFillSpeed;
            value -= sliderFillSpeed;
            yield return null;
        }

    }
    void SpawnForceWave(float angle, Vector2 direction)
    {
        sound.Play();
        GameObject wave = Instantiate(forceWave) as GameObject;
        wave.transform.position = transform.position;
        // Adding 180 degrees points the wave opposite to the player's push.
        angle = angle * Mathf.Rad2Deg+180;
        wave.GetComponent<ForceWaveMove>().SetAngle(angle);
        wave.GetComponent<ForceWaveMove>().belongsTo = playerName;
        wave.transform.eulerAngles = new Vector3(0, 0, angle);

        GameObject allDirectionEffect = Instantiate(forceAllDirection) as GameObject;
        allDirectionEffect.transform.position = transform.position;
    }
    public enum InputMode
    {
        Mouse,
        Controller1,
        Controller2,
        /// <summary>
        /// None is the state Awake sets before any device is assigned.
        /// </summary>
        None

    }

}
