/*
 * Runs one round per scene load. Space hides the start panel and spawns food and the snake. The
 * snake reports each bite and its death here. Game over shows the best score and reloads the scene
 * after three seconds, which recreates this controller with a zero score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameController : MonoBehaviour
{

    public GameObject SnakePrefab;

    public FoodSpawner spawner;

    bool gameRunning;
   

    public GameObject startPanel;
    public GameObject endPanel;
    public TextMeshProUGUI inGameScore;
    public TextMeshProUGUI ScoreText;

    int scoreCounter;

    void Start()
    {
        startPanel.SetActive(true);
        endPanel.SetActive(false);
        inGameScore.gameObject.SetActive(false);
        gameRunning = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Blocks a second snake while a round runs; only the reload clears this flag.
            if (!gameRunning)
                StartGame();
        }
    }

    void StartGame()
    {
        gameRunning = true;
        startPanel.SetActive(false);
        inGameScore.gameObject.SetActive(true);        
        spawner.SpawnFood();        
        Instantiate(SnakePrefab, new Vector2(0f,0), Quaternion.identity);

    }
    public void GameOver()
    {
        endPanel.SetActive(true);
        // Invoke finds ResetGame by its name, so renaming that method breaks the reset.
        Invoke("ResetGame", 3);
        inGameScore.gameObject.SetActive(false);        

        int highscore = PlayerPrefs.GetInt("Highscore", 0);
        if (highscore < scoreCounter)
        {
            PlayerPrefs.SetInt("Highscore", scoreCounter);
        }
        else
        {
            // A lower score is replaced by the stored best before display: with 12 stored, scoring
            // 8 shows 12, while scoring 15 saves and shows 15.
            scoreCounter = highscore;
        }
        ScoreText.text = $"Highscore: {scoreCounter}";

    }

    void ResetGame()
    {
        SceneManager.LoadScene(0);
    }

    public void ScoreUpdate()
    {
        scoreCounter++;
        inGameScore.text = $"Score: {scoreCounter}";                

    }


}
