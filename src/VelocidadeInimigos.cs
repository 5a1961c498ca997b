/*
 * Holds a static GameOver flag, one value for the whole program.
 */
using UnityEngine;

public class VelocidadeInimigos : MonoBehaviour
{
    public static bool GameOver;
}
