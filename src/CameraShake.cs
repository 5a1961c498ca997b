using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 posicaoInicial;
    private float duracao, intensidade, reducao;

    void Start()
    {
        posicaoInicial = transform.position;
    }

    // Up to intensidade units about the rest position; duracao runs down reducao times faster than
    // real time.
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
            transform.position = posicaoInicial;
    }
}
