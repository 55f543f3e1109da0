/*
 * Drives the snake head: input sets a heading each frame, a coroutine moves head and tail one step
 * per interval, and trigger hits either eat food or end the round. Eating sets a flag so the next
 * step adds a segment, scores through the controller and respawns food. Any other hit stops
 * movement, removes the head and then each segment in turn, and tells the controller the game is
 * over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnakeBehaviour : MonoBehaviour
{

    Vector2 direction;
    Vector2 oldDirection;

    float stepInterval = 0.15f;

    /// <summary>
    /// Tail segments ordered from the one behind the head to the tip.
    /// </summary>
    List<Transform> tailPos = new List<Transform>();

    bool isGrowing;
    bool gameRunning;


    GameController controller;
    Vector2 currentPosition;
    FoodSpawner spawner;

    public GameObject tailPrefab;

    void Start()
    {
        // Both lookups need scene objects tagged Spawner and GameController.
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<FoodSpawner>();
        gameRunning = true;
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        direction = Directions.right;
        oldDirection = Directions.right;
        
       
        StartCoroutine(Accelerator());
        

    }

    private void Update()
    {
        if (Input.GetAxis("Horizontal") < 0)
        {
            direction = Directions.left;
        }
        else
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                direction = Directions.right;
            }
        }


        // Vertical is read after horizontal, so a diagonal press ends up vertical.
        if (Input.GetAxis("Vertical") < 0)
        {
            direction = Directions.down;
        }
        else
        {
            if (Input.GetAxis("Vertical") > 0)
            {
                direction = Directions.up;
            }
        }
    }


    void Move()
    {
        currentPosition = transform.position;
        // A reversal straight into the tail is ignored by keeping the previous heading;
        // oldDirection starts as right, the first heading, so the first move passes.
        if (direction==-oldDirection)
        {
            direction = oldDirection;
        }
        else
        {
            oldDirection = direction;
        }
        
        

        if (gameRunning)
        { 
            transform.Translate(direction);

            if (isGrowing)
            {
                // The new segment fills the spot the head just left, so length grows by one per
                // food.
                GameObject tailBody= Instantiate(tailPrefab, currentPosition, Quaternion.identity);

                tailPos.Insert(0, tailBody.transform);

                isGrowing = false;
            }
            else if (tailPos.Count>0)
            {      
                // Instead of shifting every segment, the tip jumps to the head's old spot and
                // moves to the front: [A,B,C] becomes [C,A,B].
                tailPos[tailPos.Count - 1].position = currentPosition;

                tailPos.Insert(0, tailPos[tailPos.Count - 1]);
                tailPos.RemoveAt(tailPos.Count - 1);
            }
        }

    }

    IEnumerator Accelerator()  //brzina zmije koja raste
    {
        while (true)
        {
            Move();
            // The step interval shrinks by 0.005 seconds per food, e.g. from 0.15 to 0.10 after
            // ten bites, down to 0.05 after twenty.
            yield return new WaitForSeconds(stepInterval);
        }
    }



    private void OnTriggerEnter2D(Collider2D collision) //unif funkcionalnost za hranu i za tail
    {
        // Only colliders whose name starts with Food count as food; every other trigger, tail or
        // otherwise, ends the round.
        if(collision.name.StartsWith("Food"))

        {
            isGrowing = true;
            controller.ScoreUpdate();
            if (stepInterval > 0.05f)
                stepInterval -= 0.005f;
            Destroy(collision.gameObject);
            AudioManager.instance.Play("Food");
            spawner.SpawnFood();
            
        }
        else
        {
            float delay = 0;

            gameRunning = false;           
            AudioManager.instance.Play("GameOver");
            // The head goes at once; segments then vanish 0.2 seconds apart from the head outward,
            // the first at 0.2.
            Destroy(gameObject,delay);
            delay = 0.2f;          

            for (int i = 0; i < tailPos.Count; i++) 
            {
                Destroy(tailPos[i].gameObject, delay);                
               AudioManager.instance.Play("CutingTail");
                delay += 0.2f;
            }
            controller.GameOver();
        }
        

    }


}
