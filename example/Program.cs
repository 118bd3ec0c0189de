// The start: does the engine host's part. It builds the game's scenes from its scripts, plays
// scripted device input read from standard input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Replaced by each Build, so it holds only the current scene's two players, or is empty in the
    /// menu and controls scenes; Status walks it and InputChooser is handed the same array.
    /// </summary>
    public static PlayerPush[] players = new PlayerPush[0];
    /// <summary>
    /// Set only by Build for the play scenes and reset to null on every Build, so Status leaves the
    /// score and message out where a scene has no such texts.
    /// </summary>
    static Text score1, score2, message;

    static void Main()
    {
        // int.Parse on the frame count and the number formats in Status follow the current
        // culture, so fixing it here keeps "0.00" written with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Must be set before Load, which calls it to build the scene.
        Engine.levels = Build;
        Engine.Load(0);
        string line;
        // Ends when the exit button sets Engine.quit or standard input runs out.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Text after '#' is a comment, so "30;mouse # push" becomes "30;mouse" and a line with
            // only a comment is skipped.
            line = line.Split('#')[0].Trim();
            if (line.Length == 0)
                continue;
            if (line.StartsWith("click "))
                Click(line.Substring(6));
            else
            {
                // A line such as "60;mouse;Mouse X=1" holds the mouse and sets that axis for 60
                // frames; Hold replaces what was held before, so anything not named again is
                // released, and "0;mouse" changes the held set without running a frame.
                string[] parts = line.Split(';');
                Input.Hold(parts.Skip(1).Where(p => !string.IsNullOrWhiteSpace(p)).ToArray());
                for (int i = int.Parse(parts[0]); i > 0; i--)
                    Engine.Frame();
            }
            // One status line is printed per input line, after its frames or its click.
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Presses a menu button in a frame of its own.
    /// </summary>
    public static void Click(string button)
    {
        // The menu must be in the loaded scene; a button name not in the table makes the
        // dictionary throw KeyNotFoundException.
        MenueScript menu = (MenueScript)UnityEngine.Object.FindObjectOfType(typeof(MenueScript));
        Dictionary<string, Action> buttons = new Dictionary<string, Action>
        {
            ["versus"] = menu.startvsMode,
            ["controls"] = menu.controls,
            ["survival"] = menu.startSurvival,
            ["destruction"] = menu.startDestruction,
            ["exit"] = menu.ExitPress,
        };
        buttons[button]();
        // A level the button asks for is loaded at the end of this frame, so the new scene is in
        // place when Click returns.
        Engine.Frame();
    }

    /// <summary>
    /// After 60 frames of versus this reads like "1.00s scene 1 timer 89 score 0:0 | Player1
    /// (-5.00, 2.00) Mouse slider 1.00 | ...".
    /// </summary>
    static string Status()
    {
        string status = $"{Time.time:0.00}s scene {Engine.level}";
        Globals globals = (Globals)UnityEngine.Object.FindObjectOfType(typeof(Globals));
        if (globals != null)
            status += $" timer {globals.time}";
        if (score1 != null)
            status += $" score {score1.text}:{score2.text}";
        foreach (PlayerPush p in players)
            status += $" | {p.playerName} ({p.transform.position.x:0.00}, {p.transform.position.y:0.00}) {p.mode} slider {p.slider.value:0.00}";
        if (message != null)
            status += $" | message \"{message.text}\"";
        if (globals != null && globals.gameOver)
            status += " | game over";
        return status;
    }

    /// <summary>
    /// Scene indices as MenueScript numbers them: 0 menu, 1 versus, 2 controls, 3 survival,
    /// 4 destruction.
    /// </summary>
    public static void Build(int level)
    {
        // Load has already destroyed the old scene, so these are cleared first to keep Status off
        // its objects.
        players = new PlayerPush[0];
        score1 = score2 = message = null;
        if (level == 0)
        {
            MenueScript menu = new GameObject("Menu").AddComponent<MenueScript>();
            menu.vsMode = new GameObject("Versus").AddComponent<Button>();
            menu.exitText = new GameObject("Exit").AddComponent<Button>();
            return;
        }
        Globals globals = new GameObject("Globals").AddComponent<Globals>();
        // The controls scene stops here, with Globals but no players, so Status shows only time,
        // scene and timer.
        if (level == 2)
        {
            new GameObject("Controls picture (blank placeholder)");
            return;
        }
        // Level 1 leaves both flags false, which is versus.
        globals.survival = level == 3;
        globals.destruction = level == 4;
        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5;

        // The wave prefab carries the tag and collider the players' trigger code looks for, and
        // ForceWaveMove to carry it along.
        GameObject wave = Effect("ForceWave", 2);
        wave.tag = "ForceWave";
        wave.AddComponent<BoxCollider2D>();
        wave.AddComponent<ForceWaveMove>();
        GameObject allDirection = Effect("ForceAllDirection", 0.5f);
        // The death effect's copies bring RespawnDelay with them, which later puts a player back.
        GameObject death = Effect("DeathEffect", 3);
        death.AddComponent<RespawnDelay>();
        // Both start at y 2, player 1 at x -5 with id 0 and player 2 at x 5 with id 1.
        players = new[] { Player("Player1", 0, -5, wave, allDirection, death), Player("Player2", 1, 5, wave, allDirection, death) };
        new GameObject("InputChooser").AddComponent<InputChooser>().players = players;

        // A 40 by 2 box centred at y -5, so its top edge is at y -4.
        GameObject lava = new GameObject("Lava") { tag = "Lava" };
        lava.transform.position = new Vector2(0, -5);
        lava.AddComponent<BoxCollider2D>().size = new Vector2(40, 2);
        GameObject block = new GameObject("Block");
        block.transform.position = new Vector2(0, -1);
        block.AddComponent<Rigidbody2D>();
        block.AddComponent<BoxCollider2D>();
        // A loose body between the players, using the same maxForce of 40 as them.
        block.AddComponent<LevelObject>().maxForce = 40;

        ScoreManager score = new GameObject("Score").AddComponent<ScoreManager>();
        score.score1Text = score1 = new GameObject("Score1").AddComponent<Text>();
        score.score2Text = score2 = new GameObject("Score2").AddComponent<Text>();
        ShowMessage show = new GameObject("Message").AddComponent<ShowMessage>();
        show.text = message = new GameObject("MessageText").AddComponent<Text>();

        // One mixer group is shared by the music and the screams.
        AudioMixerGroup mixerGroup = new AudioMixerGroup { name = "Music" };
        MusicPlayer music = new GameObject("Music").AddComponent<MusicPlayer>();
        music.intro = new AudioClip { name = "intro" };
        music.clips = Clips("segment");
        music.bgMusicMixerGroup = mixerGroup;
        ScreamPlayer screams = new GameObject("Screams").AddComponent<ScreamPlayer>();
        screams.clips = Clips("scream");
        screams.bgMusicMixerGroup = mixerGroup;
    }

    /// <summary>
    /// The arrow chain is body, then ArrowContainer, then ForceVector one unit to the right; tests
    /// reach the arrow through GetComponentInChildren&lt;FollowMouse&gt;.
    /// </summary>
    static PlayerPush Player(string name, int id, float x, GameObject wave, GameObject allDirection, GameObject death)
    {
        GameObject body = new GameObject(name);
        body.transform.position = new Vector2(x, 2);
        PlayerPush player = body.AddComponent<PlayerPush>();
        player.playerName = name;
        player.playerID = id;
        player.startPosX = x;
        player.forceWave = wave;
        player.forceAllDirection = allDirection;
        player.slider = new GameObject(name + " slider").AddComponent<Slider>();
        player.slider.value = 1;
        body.AddComponent<Death>().deathPrefab = death;
        body.AddComponent<LevelObject>().maxForce = 40;
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Animator>();
        GameObject container = new GameObject("ArrowContainer");
        container.transform.parent = body.transform;
        GameObject arrow = new GameObject("ForceVector");
        arrow.transform.parent = container.transform;
        arrow.transform.localPosition = new Vector2(1, 0);
        arrow.AddComponent<FollowMouse>();
        arrow.AddComponent<AudioSource>().clip = new AudioClip { name = "push" };
        return player;
    }

    /// <summary>
    /// A prefab that removes its copies secondsToLive after they start.
    /// </summary>
    static GameObject Effect(string name, float secondsToLive)
    {
        // Prefab takes it out of the scene roots, so it gets no frames and is not found by
        // searches; only Instantiate copies take part.
        GameObject effect = Engine.Prefab(new GameObject(name));
        effect.AddComponent<Destroyer>().secondsToLive = secondsToLive;
        return effect;
    }

    static AudioClip[] Clips(string name)
    {
        // Gives five clips named name1 to name5, such as "segment1" to "segment5".
        return Enumerable.Range(1, 5).Select(i => new AudioClip { name = name + i }).ToArray();
    }
}
