/*
 * Gives an object a public call that destroys that same object.
 */
using UnityEngine;

public class MatadorInimigos : MonoBehaviour
{
    public void DestruirGameOver()
    {
        Destroy(gameObject);
    }
}
