/*
 * Reads one command per line from standard input and drives a built game scene with it, printing a
 * status line after every line, recognised or not. GameScene builds the scene once: three studios
 * of one reporter and two parts each, hidden win, lose and minigame objects, and an animated
 * title. It then advances the engine in fixed frames of 1/50 s.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

var game = GameScene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    // This is found before the command is parsed, and Array.Find gives null when no minigame is
    // active, so a minigame command with nothing shown falls through to the help text.
    var shown = Array.Find(game.miniGames.miniGames, m => m.activeSelf);
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // The list patterns match only an exact word count, so extra words or a number that fails to
    // parse also end at the help text.
    if (w is ["wait", var s] && float.TryParse(s, out float seconds))
    {
        GameScene.Run(seconds);
    }
    else if (w is ["click", var x, var y] && float.TryParse(x, out float px) && float.TryParse(y, out float py))
    {
        GameScene.Click(px, py);
    }
    else if (w is ["camera", var p] && int.TryParse(p, out int studio) && studio >= 0 && studio < 3)
    {
        game.moveCameraToNextPoint(studio);
    }
    else if (w is ["minigame", var r] && bool.TryParse(r, out bool result) && shown != null)
    {
        shown.SetActive(false);
        game.FinishMiniGame(result);
    }
    else
    {
        Console.WriteLine("commands: wait S | click X Y | camera 0-2 | minigame true|false");
    }
    Console.WriteLine(GameScene.Status(game));
}

// The host's part: the game scene as Unity would load it, and its frames.
public static class GameScene
{
    /// <summary>
    /// Kept static so Status can read it. Once the title is destroyed, the engine's equality makes
    /// it compare equal to null, and Status reports it gone.
    /// </summary>
    public static TextMeshAnim title;

    static T Add<T>(float x = 0, float y = 0) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.position = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The engine's frame loop skips inactive objects, so behaviours on this object get no Start or
    /// Update while it stays hidden.
    /// </summary>
    static GameObject Hidden()
    {
        var go = new GameObject("Hidden");
        go.SetActive(false);
        return go;
    }

    public static SceneGameManager Build()
    {
        // Loading scene 1 first destroys every object of an earlier build. A stale GameManager
        // singleton then compares equal to null, so the new one keeps itself in Awake.
        SceneManager.LoadScene(1);
        Add<GameManager>();
        var game = Add<SceneGameManager>();
        game.cam = Add<Camera>();
        game.time = Add<TextMeshProUGUI>();
        game.ratingBar = Add<Slider>();
        game.SceneChangeTime = new Vector2(10, 20);
        game.studios = new StudioData[3];
        game.sceneAudios = new AudioClip[3];
        game.recCameraText = new TextMeshPro[3];
        for (int i = 0; i < 3; i++)
        {
            var studio = game.studios[i] = Add<StudioData>(20 * i);
            studio.recordingSign = Hidden().AddComponent<TextMeshProUGUI>();
            var reporter = Add<Reporter>(20 * i);
            reporter.anim = reporter.gameObject.AddComponent<Animator>();
            var audio = reporter.audioPlay = reporter.gameObject.AddComponent<AudioPlay>();
            audio.audioSource = reporter.gameObject.AddComponent<AudioSource>();
            audio.audioSource.clip = new AudioClip { name = "reporter " + i };
            studio.sObjects = new StudioObject[] { reporter };
            studio.parts = new PartData[2];
            for (int j = 0; j < 2; j++)
            {
                // Studios sit 20 units apart on x (0, 20, 40), and their parts sit 4 units either
                // side at y -2. For studio 0 that is (-4, -2) and (4, -2), with minigameNumber 0
                // and 1 matching the two minigames.
                var part = studio.parts[j] = Add<PartData>(20 * i - 4 + 8 * j, -2);
                part.anim = part.gameObject.AddComponent<Animator>();
                part.box = new Vector2(2, 2);
                part.minigameNumber = j;
                part.maxPartLife = 100;
                part.decayRate = 10;
                part.decayThreshold1 = 60;
                part.decayTRatingVal1 = 5;
                part.decayThreshold2 = 30;
                part.decayTRatingVal2 = 10;
            }
            game.sceneAudios[i] = new AudioClip { name = "studio " + i };
            game.recCameraText[i] = Add<TextMeshPro>();
            game.recCameraText[i].text = i == 0 ? "REC" : "OFF";
        }
        game.win = Hidden();
        game.lose = Hidden();
        game.miniGames = Add<MiniGameManager>();
        game.miniGames.miniGames = new[] { Hidden(), Hidden() };
        var titleObject = new GameObject("Title");
        titleObject.AddComponent<RectTransform>();
        title = titleObject.AddComponent<TextMeshAnim>();
        title.mat = new Material();
        title.appearVelocity = title.glowVelocity = 2;
        title.glowCycleTimes = title.lightCycletimes = 1;
        title.lightVelocity = 6.28f;
        title.dissapearStartMove = -100;
        title.dissapearStartVelocity = title.dissapearVelocity = 10;
        return game;
    }

    // Frames of 1/50 s.
    public static void Run(float seconds)
    {
        // The frame count is seconds * 50 rounded: 5 s gives 250 frames, 0.02 s one frame, and
        // 0.01 s none, since Math.Round takes 0.5 to the even 0.
        for (int i = 0; i < Math.Round(seconds * 50); i++) Engine.Frame(0.02f);
    }

    /// <summary>
    /// The press lasts one frame, because the engine clears it at the end of the frame that Run
    /// steps. With the camera at x 0, pixel (1392, 324) maps to world (4, -2).
    /// </summary>
    public static void Click(float x, float y)
    {
        Input.Press(x, y);
        Run(0.02f);
    }

    public static string Status(SceneGameManager game)
    {
        var s = $"{game.time.text} rating {game.ratingBar.value} | {string.Join(" ", game.recCameraText.Select(t => t.text))} | camera x {game.cam.transform.position.x:0.#} | parts";
        foreach (var part in game.studios.SelectMany(studio => studio.parts)) s += $" {part.getCurrentLife():0}/{part.anim.GetInteger("State")}/{part.GetDifficulty()}";
        int shown = Array.FindIndex(game.miniGames.miniGames, m => m.activeSelf);
        s += shown < 0 ? " | no minigame" : $" | minigame {shown} at {game.miniGames.difficulty}";
        s += game.win.activeSelf ? " | WIN" : game.lose.activeSelf ? " | LOSE" : "";
        // The cast holds because Build gives the title a RectTransform, which replaces its plain
        // Transform.
        s += title == null ? " | title gone" : $" | title scale {title.transform.localScale.x:0.##} glow {title.mat.GetFloat("_GlowOuter"):0.##} light {title.mat.GetFloat("_LightAngle"):0.##} x {((RectTransform)title.transform).anchoredPosition.x:0}";
        return SceneManager.loadedScene == 0 ? s + " | scene 0 loaded" : s;
    }
}
