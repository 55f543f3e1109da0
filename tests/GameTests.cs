/*
 * Tests the snake game through the engine stub. The constructor resets the stub's static state and
 * loads a fresh scene. Each test then drives the engine with fixed time steps and pressed keys,
 * and checks positions, labels, sounds and the stored high score. StartRound begins a round with
 * the food and one extra Tail clone placed by hand, so where the head meets them is fixed. Objects
 * are found by clone name because Instantiate appends (Clone).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    public GameTests()
    {
        // Engine, input and AudioManager.instance are static and shared by all tests, so each test
        // starts from its own prefs file, an empty object list and no audio singleton.
        PlayerPrefs.path = Path.GetTempFileName();
        Engine.objects.Clear();
        AudioManager.instance = null;
        SceneManager.scenes = new() { Program.BuildScene };
        SceneManager.LoadScene(0);
        // One step runs every Start before the test begins.
        Run(0.01f);
    }

    static GameController Controller => Object.FindObjectsOfType<GameController>().Single();
    static Transform[] Named(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();
    static Vector2 Head => Named("Snake(Clone)").Single().position;
    static bool Playing(string sound) => AudioManager.instance.sounds.Single(s => s.name == sound).source.isPlaying;

    static void Run(float seconds, ConsoleKey? key = null)
    {
        // Only the first step sees the key, since Step clears Input.keys at its end; 0.35 seconds
        // makes 35 steps of 0.01.
        if (key != null) Input.keys.Add(key.Value);
        for (int i = 0; i < MathF.Round(seconds * 100); i++) Engine.Step(0.01f);
    }

    static int StepsToMove()
    {
        var from = Head;
        int steps = 0;
        // Steps one millisecond at a time until the head changes cell, capped at 1000 steps, so
        // the count is the wait in milliseconds.
        for (; Head == from && steps < 1000; steps++) Engine.Step(0.001f);
        return steps;
    }

    static void StartRound(Vector2 food, Vector2 obstacle)
    {
        Run(0.01f, ConsoleKey.Spacebar);
        Named("Food(Clone)").Single().position = food;
        // This extra Tail clone is the obstacle; it sits ahead of any Tail grown later in
        // Engine.objects.
        Object.Instantiate(Controller.SnakePrefab.GetComponent<SnakeBehaviour>().tailPrefab, obstacle, Quaternion.identity);
        Run(0.01f);
    }

    [Fact]
    public void StartScreenThenSpaceStartsOneRound()
    {
        var controller = Controller;
        Assert.True(controller.startPanel.activeSelf);
        Assert.False(controller.endPanel.activeSelf || controller.inGameScore.gameObject.activeSelf);
        Assert.True(Playing("BackgroundMusic") && AudioManager.instance.sounds[0].source.loop);
        Run(0.01f, ConsoleKey.Spacebar);
        Assert.Single(Named("Food(Clone)"));
        Run(0.01f, ConsoleKey.Spacebar);
        Assert.Single(Named("Snake(Clone)"));
        Assert.False(controller.startPanel.activeSelf);
        Assert.True(controller.inGameScore.gameObject.activeSelf);
    }

    [Fact]
    public void SnakeStepsRightAndTurnsButNotStraightBack()
    {
        StartRound(new Vector2(-3, -2), new Vector2(3, 2));
        Assert.Equal(new Vector2(0.1f, 0), Head);
        // Left is pressed while heading right, yet the head keeps moving right.
        Run(0.2f, ConsoleKey.LeftArrow);
        Assert.Equal(new Vector2(0.2f, 0), Head);
        Run(0.15f, ConsoleKey.UpArrow);
        Assert.Equal(new Vector2(0.2f, 0.1f), Head);
    }

    [Fact]
    public void EatingGrowsScoresRespawnsFoodAndSpeedsUp()
    {
        StartRound(new Vector2(0.1f, 0), new Vector2(3, 2));
        Assert.Equal("Score: 1", Controller.inGameScore.text);
        Assert.True(Playing("Food"));
        Named("Food(Clone)").Last().position = new Vector2(-3, -2);
        // Two consecutive waits differ by 4 to 6 milliseconds, with the second one shorter.
        Assert.InRange(StepsToMove() - StepsToMove(), 4, 6);
        Assert.Single(Named("Food(Clone)"));
        // Index 1 skips the obstacle Tail made by StartRound.
        Assert.Equal(new Vector2(0.2f, 0), Named("Tail(Clone)")[1].position);
    }

    [Fact]
    public void GameOverStoresBestScoreAndReloadsScene()
    {
        StartRound(new Vector2(0.1f, 0), new Vector2(0.3f, 0));
        Named("Food(Clone)").Last().position = new Vector2(-3, -2);
        Run(0.35f);
        Assert.Empty(Named("Snake(Clone)"));
        Assert.Equal(2, Named("Tail(Clone)").Length);
        Assert.True(Playing("GameOver") && Playing("CutingTail") && Controller.endPanel.activeSelf);
        Assert.Equal("Highscore: 1", Controller.ScoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore", 0));
        Run(0.2f);
        Assert.Single(Named("Tail(Clone)"));

        Run(3);
        Assert.True(Controller.startPanel.activeSelf);
        // The AudioManager survives the reload as the same instance, and no second one is added.
        Assert.Equal(AudioManager.instance, Object.FindObjectsOfType<AudioManager>().Single());
        // This round scores nothing, so the stored best of 1 must stay.
        StartRound(new Vector2(-3, -2), new Vector2(0.2f, 0));
        Run(0.2f);
        Assert.Equal("Highscore: 1", Controller.ScoreText.text);
    }

    [Fact]
    public void FoodLandsOnTheGridInsideTheBorders()
    {
        for (int i = 0; i < 200; i++) Controller.spawner.SpawnFood();
        foreach (var food in Named("Food(Clone)").Select(t => t.position))
        {
            Assert.True(Math.Abs(food.x) <= 3.4f && Math.Abs(food.y) <= 2.3f, food.ToString());
            // A precision of 3 checks that each coordinate is a whole number of 0.1 steps.
            Assert.Equal(Math.Round(food.x * 10), food.x * 10, 3);
            Assert.Equal(Math.Round(food.y * 10), food.y * 10, 3);
        }
    }
}
