/*
 * Places one food object at a random point within the borders, snapped to tenths to match the
 * snake's step grid.
 */
using UnityEngine;

public class FoodSpawner : MonoBehaviour
{

    public GameObject foodPrefab;

    public float VerticalBorder = 2.3f;
    public float HorizontalBorder = 3.4f;

   
    public void SpawnFood()
    {
        float x = Random.Range(HorizontalBorder, -HorizontalBorder);
        float y = Random.Range(VerticalBorder, -VerticalBorder);
        // For example, 1.2345 becomes Round(12.345) = 12, then 1.2.
        x = Mathf.Round(x*10)/10;
        y = Mathf.Round(y*10)/10;
        Instantiate(foodPrefab, new Vector2(x,y), Quaternion.identity);

    }




}
