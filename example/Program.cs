/*
 * Builds a snake scene on the engine stub and plays it in a console window. Main registers
 * BuildScene as scene 0 and loads it. Each pass of the loop then feeds pressed keys to Input and
 * advances the engine by the real elapsed time. It then redraws every active collider as one
 * character on a 69 by 47 board, with the visible labels below it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    public static void BuildScene()
    {
        // Prefabs stay inactive, so FindObjectsOfType skips them: they are neither updated nor
        // drawn, only cloned.
        var snake = Prefab("Snake");
        snake.AddComponent<SnakeBehaviour>().tailPrefab = Prefab("Tail");
        var spawner = new GameObject("FoodSpawner") { tag = "Spawner" }.AddComponent<FoodSpawner>();
        spawner.foodPrefab = Prefab("Food");
        var controller = new GameObject("GameController") { tag = "GameController" }.AddComponent<GameController>();
        controller.SnakePrefab = snake;
        controller.spawner = spawner;
        controller.startPanel = Text("Press Space to start").gameObject;
        controller.inGameScore = Text("Score: 0");
        controller.ScoreText = Text("");
        // The end panel and the final score text share one GameObject, so showing or hiding one
        // does the same to the other.
        controller.endPanel = controller.ScoreText.gameObject;
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = new[] { "BackgroundMusic", "Food", "GameOver", "CutingTail" }
            .Select(name => new Sound { name = name, clip = new AudioClip(), volume = 1, pitch = 1, loop = name == "BackgroundMusic" }).ToArray();
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // 0.08 is under the 0.1 grid step, so by the engine's overlap test (|dx| times 2 < 0.16)
        // objects one cell apart never touch and only objects in the same cell do.
        prefab.AddComponent<Collider2D>().size = new Vector2(0.08f, 0.08f);
        prefab.SetActive(false);
        return prefab;
    }

    static TextMeshProUGUI Text(string text)
    {
        var label = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static void Main()
    {
        SceneManager.scenes.Add(BuildScene);
        SceneManager.LoadScene(0);
        var clock = Stopwatch.StartNew();
        Console.Clear();
        while (true)
        {
            while (Console.KeyAvailable) Input.keys.Add(Console.ReadKey(true).Key);
            Engine.Step((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            var board = Enumerable.Range(0, 47).Select(_ => Enumerable.Repeat(' ', 69).ToArray()).ToArray();
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                // Each 0.1 world units is one cell, centred on column 34 and row 23: x = 0.1 gives
                // column 35, x = -3.4 gives column 0, y = 2.3 gives row 0.
                int column = (int)MathF.Round(collider.transform.position.x * 10) + 34, row = 23 - (int)MathF.Round(collider.transform.position.y * 10);
                if (column is >= 0 and < 69 && row is >= 0 and < 47) board[row][column] = collider.name[0];
            }
            var edge = "+" + new string('-', 69) + "+\n";
            Console.SetCursorPosition(0, 0);
            // Writing from the top-left corner overwrites the last frame in place; padding to 71,
            // the board's full width, blanks text left over from a longer earlier line.
            Console.Write(edge + string.Concat(board.Select(line => "|" + new string(line) + "|\n")) + edge
                + string.Join("   ", Object.FindObjectsOfType<TextMeshProUGUI>().Select(label => label.text)).PadRight(71));
            Thread.Sleep(33);
        }
    }
}
