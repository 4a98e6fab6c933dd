/*
 * Each test gets a fresh scene from GameScene.Build, advances frames, and checks the clock and
 * rating, winning and losing with the return to scene 0, studio switching, part thresholds, clicks
 * that open minigames, the camera move and the title animation.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one class, so that these run one at a time.
public class GameTests
{
    /// <summary>
    /// xUnit constructs the class for each test, so every test builds its own scene.
    /// </summary>
    SceneGameManager game = GameScene.Build();

    static void RunUntil(Func<bool> done)
    {
        // This is capped at 5000 frames (100 s) and stops silently, leaving the assertions that
        // follow to report a timeout.
        for (int i = 0; i < 5000 && !done(); i++) GameScene.Run(0.02f);
    }

    /// <summary>
    /// This gives -1 when no studio shows REC.
    /// </summary>
    int OnAir() => Array.FindIndex(game.recCameraText, t => t.text == "REC");

    Reporter ReporterOf(int studio) => (Reporter)game.studios[studio].sObjects[0];

    [Fact]
    public void ClockRunsAndRatingRisesThenFallsAsPartsWear()
    {
        GameScene.Run(5);
        // After 250 frames the clock is expected to read five seconds lower.
        Assert.Equal("2:55", game.time.text);
        Assert.True(game.ratingBar.value > 2000);
        GameScene.Run(35);
        float worn = game.ratingBar.value;
        GameScene.Run(5);
        Assert.True(game.ratingBar.value < worn);
    }

    [Fact]
    public void WinAtGameTimeThenMenu()
    {
        game.gameTime = 10;
        // The extra 0.1 s gives margin past the 10 s game time; the win shows while scene 1 is
        // still loaded, and 5 s later scene 0 is.
        GameScene.Run(10.1f);
        Assert.True(game.win.activeSelf && game.GetFinished());
        Assert.Equal(1, SceneManager.loadedScene);
        GameScene.Run(5);
        Assert.Equal(0, SceneManager.loadedScene);
    }

    [Fact]
    public void LoseAtZeroRatingThenMenu()
    {
        game.maxRating = 100;
        GameScene.Run(60);
        Assert.True(game.lose.activeSelf && !game.win.activeSelf);
        Assert.Equal(0, SceneManager.loadedScene);
    }

    [Fact]
    public void StudioChangePutsAnotherStudioOnAir()
    {
        game.SceneChangeTime = new Vector2(1, 1);
        RunUntil(() => OnAir() > 0);
        int first = OnAir();
        // This skips frames where no studio shows REC.
        RunUntil(() => OnAir() >= 0 && OnAir() != first);
        int second = OnAir();
        Assert.True(game.studios[second].recordingSign.gameObject.activeSelf && !game.studios[first].recordingSign.gameObject.activeSelf);
        Assert.True(ReporterOf(second).audioPlay.audioSource.isPlaying && !ReporterOf(first).audioPlay.audioSource.isPlaying);
        Assert.Equal((1, 0), (ReporterOf(second).anim.GetInteger("State"), ReporterOf(first).anim.GetInteger("State")));
    }

    [Fact]
    public void PartThresholdsGiveRatingStateAndDifficulty()
    {
        var part = game.studios[0].parts[0];
        GameScene.Run(0.02f);
        // Each tuple gives a life, then the expected decay rating, animator State and difficulty.
        // With thresholds 60 and 30, life 70 is above both, 50 is between them and 20 is below
        // both.
        foreach (var (life, rating, state, difficulty) in new[] { (70, 0, 0, 1), (50, 5, 1, 3), (20, 10, 2, 2) })
        {
            part.setCurrentLife(life);
            GameScene.Run(0.02f);
            Assert.Equal((rating, state, difficulty), (part.getCurrentDecayRating(), part.anim.GetInteger("State"), part.GetDifficulty()));
        }
    }

    [Fact]
    public void ClickOnWornPartOpensItsMinigameAndResultMendsIt()
    {
        var parts = game.studios[0].parts;
        var shown = game.miniGames.miniGames;
        GameScene.Run(0.02f);
        parts[0].setCurrentLife(50);
        // With the camera at x 0, these pixels map to world (4, -2) on the unworn part 1 and about
        // (-2.4, -2) between the parts. The later (528, 324) maps to (-4, -2), the worn part 0.
        GameScene.Click(1392, 324);
        GameScene.Click(700, 324);
        Assert.DoesNotContain(shown, m => m.activeSelf);
        GameScene.Click(528, 324);
        Assert.True(shown[0].activeSelf);
        Assert.Equal(3, game.miniGames.difficulty);
        parts[1].setCurrentLife(50);
        GameScene.Click(1392, 324);
        Assert.False(shown[1].activeSelf);
        game.FinishMiniGame(true);
        Assert.Equal(100, parts[0].getCurrentLife());
        GameScene.Click(1392, 324);
        Assert.True(shown[1].activeSelf);
        float life = parts[1].getCurrentLife();
        game.FinishMiniGame(false);
        Assert.Equal(life - 40, parts[1].getCurrentLife());
    }

    [Fact]
    public void CameraMovesToTheStudio()
    {
        // Studio 2 is at x 40; the test expects x 20 halfway through the one-second move and 40 at
        // its end.
        game.moveCameraToNextPoint(2);
        GameScene.Run(0.5f);
        Assert.Equal(20, game.cam.transform.position.x, 0.5);
        GameScene.Run(0.5f);
        Assert.Equal(40, game.cam.transform.position.x, 0.01);
    }

    [Fact]
    public void TitleGrowsGlowsSweepsTheLightAndLeaves()
    {
        var title = GameScene.title;
        var rect = title.GetComponent<RectTransform>();
        float scale = 0, glow = 0, light = 0, x = 0;
        // The loop ends once the title is destroyed and compares equal to null.
        for (int i = 0; i < 500 && title != null; i++)
        {
            GameScene.Run(0.02f);
            scale = Math.Max(scale, rect.localScale.x);
            glow = Math.Max(glow, title.mat.GetFloat("_GlowOuter"));
            light = Math.Max(light, title.mat.GetFloat("_LightAngle"));
            x = Math.Max(x, rect.anchoredPosition.x);
        }
        Assert.True(title == null && scale == 1 && glow == 1 && light > 6 && x > 899);
    }
}
