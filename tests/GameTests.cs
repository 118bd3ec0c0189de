/*
 * Plays the game through Program.Build and Engine.Frame with scripted input and checks what the
 * scripts do: menu buttons, device assignment, pushing and waves, lava and respawn, timers, score
 * texts, audio timing and view bounds. Each test loads its own scene, then Run holds one set of
 * inputs for a number of frames at 60 per second; the next Run replaces that set, so a Run with no
 * inputs releases everything and produces the mouse and key releases the scripts react to.
 * StartMatch gives both players their devices before play, and FallIntoLava builds on a started
 * match.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static void Load(int level)
    {
        Engine.levels = Program.Build;
        Engine.Load(level);
    }

    /// <summary>
    /// Each frame is 1/60 s, so Run(60) advances Time.time by one second.
    /// </summary>
    static void Run(int frames, params string[] inputs)
    {
        Input.Hold(inputs);
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    /// <summary>
    /// Player 1 takes the mouse, player 2 controller 1; each arrow then sits at (1, 0).
    /// </summary>
    static PlayerPush[] StartMatch(int level)
    {
        Load(level);
        // Holding then releasing counts as a press, since GetMouseButtonUp is true on the frame
        // after the last one that held the mouse.
        Run(1, "mouse");
        Run(1);
        Run(1, "Joystick 1 axis left=1");
        Run(1);
        return Program.players;
    }

    /// <summary>
    /// Player 1 aims straight up and pushes: the recoil drives it down into the lava.
    /// </summary>
    static void FallIntoLava()
    {
        Run(1, "Mouse X=-1");
        Run(3, "Mouse Y=1");
        Run(2, "mouse");
        Run(20);
    }

    /// <summary>
    /// The first component of that type in the scene, or null when there is none.
    /// </summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndExitQuits()
    {
        foreach ((string button, int level) in new[] { ("versus", 1), ("controls", 2), ("survival", 3), ("destruction", 4) })
        {
            Load(0);
            Program.Click(button);
            Assert.Equal(level, Engine.level);
        }
        Load(0);
        Program.Click("exit");
        Assert.True(Engine.quit);
        // Engine state is static, so quit is reset to keep later tests from stopping.
        Engine.quit = false;
    }

    [Fact]
    public void DevicesGoToPlayersInTurnAndTheLastReleasesThem()
    {
        Load(1);
        PlayerPush[] players = Program.players;
        Run(1, "mouse");
        Run(1);
        Assert.Equal(PlayerPush.InputMode.Mouse, players[0].mode);
        // The first player stays locked and kinematic until the second device joins, then both are
        // freed together.
        Assert.True(players[0].controllerLock && players[0].rigidBody.isKinematic);
        Run(1, "Joystick 1 axis left=1");
        Assert.Equal(PlayerPush.InputMode.Controller1, players[1].mode);
        Assert.All(players, p => Assert.False(p.controllerLock || p.rigidBody.isKinematic));
        Assert.Equal("Start!", Find<ShowMessage>().text.text);
    }

    [Fact]
    public void ArrowFollowsItsDeviceWithinTheRadiusAndThePlayerFacesIt()
    {
        PlayerPush[] players = StartMatch(1);
        Transform arrow = players[0].GetComponentInChildren<FollowMouse>().transform;
        Assert.Equal(-1, players[0].transform.localScale.x);
        Run(1, "Mouse X=2");
        Assert.Equal(2, arrow.localPosition.x, 3);
        Run(1, "Mouse X=-4");
        Run(1);
        Assert.Equal(-2, arrow.localPosition.x, 3);
        Assert.Equal(1, players[0].transform.localScale.x);

        Transform stick = players[1].GetComponentInChildren<FollowMouse>().transform;
        Run(1, "Joystick 1 axis Y=1");
        Assert.Equal(-1, stick.localPosition.y, 3);
        Assert.Equal(-45, stick.eulerAngles.z, 3);
    }

    [Fact]
    public void PushRecoilsAwayFromTheArrowSendsTheWaveTowardItAndRefillsTheSlider()
    {
        PlayerPush player = StartMatch(1)[0];
        Run(1, "Mouse X=1");
        Run(2, "mouse");
        Assert.Equal(-20, player.rigidBody.velocity.x, 3);
        ForceWaveMove wave = Find<ForceWaveMove>();
        Assert.Equal("Player1", wave.belongsTo);
        Assert.Equal(1, wave.direction.x, 3);
        Assert.True(player.slider.value < 0.1f);

        Run(3, "mouse");
        Assert.Equal(-20, player.rigidBody.velocity.x, 3);
        Run(60);
        Assert.Equal(1, player.slider.value);
        Assert.Equal(5, player.rigidBody.velocity.x, 3);
        Assert.Equal(2, player.transform.position.y, 3);
    }

    [Fact]
    public void AWaveHitsTheOtherPlayerAlongItsWayButNotItsOwner()
    {
        PlayerPush[] players = StartMatch(1);
        Run(1, "Mouse X=1");
        Run(2, "mouse");
        Run(1);
        Assert.Equal(-20, players[0].rigidBody.velocity.x, 3);
        Run(60);
        Assert.InRange(players[1].rigidBody.velocity.x, 5, 40);
        Assert.Equal(0, players[1].rigidBody.velocity.y, 3);
    }

    /// <summary>
    /// A still wave of the given height, sent left into the target; returns the speed it gave.
    /// </summary>
    static float Hit(PlayerPush target, float waveHeight)
    {
        // Hit copies the wave prefab onto the target with speed 0, and SetAngle(180) makes its
        // direction (-1, 0); the next frame starts it and the overlap sends OnTriggerEnter2D to
        // the target.
        GameObject wave = (GameObject)UnityEngine.Object.Instantiate(target.forceWave);
        wave.transform.position = target.transform.position;
        wave.transform.localScale = new Vector3(1, waveHeight, 1);
        ForceWaveMove move = wave.GetComponent<ForceWaveMove>();
        move.belongsTo = "Player1";
        move.speed = 0;
        move.SetAngle(180);
        target.rigidBody.velocity = new Vector2(0, 0);
        Run(1);
        return -target.rigidBody.velocity.x;
    }

    [Fact]
    public void ThinnerWavesPushHarderWithinTheClampAndNotTwiceWithinAFifthOfASecond()
    {
        PlayerPush target = StartMatch(1)[1];
        // The expected speeds fall with the wave height and stay between 5 and 40: height 4 gives
        // 10, while 0.5 and 100 end at the limits; the second hit comes 7 frames, about 0.12 s,
        // after the first and gives nothing, and the third comes 20 frames after the first.
        Assert.Equal(40, Hit(target, 0.5f), 3);
        Run(6);
        Assert.Equal(0, Hit(target, 1), 3);
        Run(12);
        Assert.Equal(10, Hit(target, 4), 3);
        Run(13);
        Assert.Equal(5, Hit(target, 100), 3);
    }

    [Fact]
    public void LavaInVersusScoresLocksTheirPlayerAndRespawnsIt()
    {
        PlayerPush player = StartMatch(1)[0];
        GameObject stuck = new GameObject("Stuck");
        stuck.transform.parent = player.transform;
        stuck.AddComponent<Sticky>();
        FallIntoLava();
        Assert.Equal(new[] { 1, 0 }, Globals.instance.scores);
        Assert.True(player.controllerLock);
        Assert.NotNull(Find<RespawnDelay>());
        Run(7);
        // !stuck is the stub's test for a destroyed object, so this checks that the Sticky child
        // has gone.
        Assert.True(!stuck);

        Run(120);
        Assert.Equal(-5, player.transform.position.x, 3);
        Assert.Equal(4.5f, player.transform.position.y, 3);
        Assert.False(player.controllerLock || player.GetComponent<Death>().isDying);
        Run(60);
        Assert.Equal(1, player.slider.value);
        Run(2, "mouse");
        Assert.Equal(-20, player.rigidBody.velocity.y, 3);
    }

    [Fact]
    public void LastLifeInSurvivalEndsTheGameAndReturnsToTheMenu()
    {
        PlayerPush player = StartMatch(3)[0];
        // The survival timer counts up, so 120 frames give 2; after game over it stays at 2.
        Run(120);
        Assert.Equal(2, Globals.instance.time);
        FallIntoLava();
        Assert.True(Globals.instance.gameOver);
        Run(120);
        // After game over the scene stays for those 120 frames and returns to the menu within the
        // next 40.
        Assert.Equal(3, Engine.level);
        Assert.Equal(2, Globals.instance.time);
        Assert.True(player.transform.position.y < 0);
        Run(40);
        Assert.Equal(0, Engine.level);
    }

    [Fact]
    public void VersusTimerCountsDownToZeroAndEndsTheGame()
    {
        PlayerPush player = StartMatch(1)[0];
        Run(60);
        // The versus timer counts down from 90, so after one second it shows 89, and 89 more
        // seconds bring it to 0.
        Assert.Equal(89, Globals.instance.time);
        Run(89 * 60);
        Assert.Equal(0, Globals.instance.time);
        Assert.True(Globals.instance.gameOver);
        Assert.True(player.rigidBody.isKinematic && player.controllerLock);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Load(1);
        // Escape acts on release: GetKeyUp is true only on the frame after the last one that held
        // it, so the level changes on the second frame.
        Run(1, "Escape");
        Assert.Equal(1, Engine.level);
        Run(1);
        Assert.Equal(0, Engine.level);
    }

    [Fact]
    public void ScoreTextsShowTheMatchScore()
    {
        Load(1);
        // The score is set directly; the texts show it after the next frame.
        Globals.instance.scores[1] = 3;
        Run(1);
        ScoreManager score = Find<ScoreManager>();
        Assert.Equal("0", score.score1Text.text);
        Assert.Equal("3", score.score2Text.text);
    }

    [Fact]
    public void MusicPlaysTheIntroThenSegmentsBackToBack()
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Audio lines go to the console, so output is captured and the console is restored in
        // finally even if the run throws.
        Console.SetOut(output);
        try
        {
            Load(1);
            Run(40 * 60);
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] music = output.ToString().Split('\n').Where(l => l.StartsWith("audio: intro") || l.StartsWith("audio: segment")).ToArray();
        double[] at = music.Select(l => double.Parse(l.Split(" at ")[1], CultureInfo.InvariantCulture)).ToArray();
        Assert.StartsWith("audio: intro", music[0]);
        // Over 40 s of play the intro and the first segment are expected to start 20 s apart, and
        // the next segment 16 s after that.
        Assert.Equal(20, at[1] - at[0], 2);
        Assert.Equal(16, at[2] - at[1], 2);
    }

    [Fact]
    public void ScreamsTakeTheirThreeSourcesInTurn()
    {
        Load(1);
        Run(1);
        AudioSource[] sources = Find<ScreamPlayer>().GetComponentsInChildren<AudioSource>();
        // The turns wrap back to the first source after the third; clearing the clip after each
        // play lets the next play be seen.
        foreach (int turn in new[] { 0, 1, 2, 0 })
        {
            AudioSource playing = null;
            for (int frame = 0; playing == null && frame < 5 * 60; frame++)
            {
                Run(1);
                playing = sources.FirstOrDefault(s => s.clip != null);
            }
            Assert.Same(sources[turn], playing);
            playing.clip = null;
        }
    }

    [Fact]
    public void AnEffectIsRemovedSecondsToLiveAfterItStarts()
    {
        Load(1);
        // The prefab's 0.5 s is 30 frames counted from the frame Start runs, and removal takes
        // effect at the end of a frame, so the copy is still there after 30 frames and gone after
        // 31.
        GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Program.players[0].forceAllDirection);
        Run(30);
        Assert.False(!effect);
        Run(1);
        Assert.True(!effect);
    }

    [Fact]
    public void ViewBoundsFollowTheCameraSize()
    {
        Load(1);
        Camera.main.orthographicSize = 3;
        // With size 3 the bounds expected are 6 high and 12 wide, centred on 0.
        Assert.Equal(12, Globals.getWidth());
        Assert.Equal(6, Globals.getHeight());
        Assert.Equal(-6, Globals.getOriginX());
        Assert.Equal(6, Globals.getEndX());
        Assert.Equal(-3, Globals.getOriginY());
        Assert.Equal(3, Globals.getEndY());
    }
}
