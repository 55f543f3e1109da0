/*
 * One snake tick moves by one of these 0.1 steps, which keeps positions on a grid of tenths.
 */
using UnityEngine;

public class Directions : MonoBehaviour
{
    public static Vector2 right = new Vector2(0.1f,0);
    public static Vector2 left = new Vector2(-0.1f, 0);
    public static Vector2 up = new Vector2(0, 0.1f);
    public static Vector2 down = new Vector2(0, -0.1f);
    
}
