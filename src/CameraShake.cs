using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 posicaoInicial;
    private float duracao;
    private float intensidade;
    private float reducao;

    void Start()
    {
        posicaoInicial = transform.position;
    }

    /// <summary>
    /// Shakes the camera up to intensidade units about its rest position. The time left, duracao,
    /// runs down reducao times faster than real time, so (0.2, 1.5, 0.6) lasts about 0.33 s.
    /// </summary>
    public void Shake(float duracao, float intensidade, float reducao)
    {
        this.duracao = duracao;
        this.intensidade = intensidade;
        this.reducao = reducao;
    }

    void Update()
    {
        if (duracao > 0)
        {
            transform.position = posicaoInicial + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * intensidade;
            duracao -= Time.deltaTime * reducao;
        }
        else
        {
            // Terminou o shake, a camera volta pra posição original
            transform.position = posicaoInicial;
        }
    }
}
