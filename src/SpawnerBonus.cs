using UnityEngine;

public class SpawnerBonus : MonoBehaviour
{
    // Quantidade de bonus no campo, cada pickup diminui
    public static int qtdBonus;
}
