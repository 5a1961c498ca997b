using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Ambos serão criados no Canvas
public class PlayerControl : MonoBehaviour
{
    public AudioClip somGameOver, somExplosaoPlayer, somFire, somPickUpGranada, somTiro;

    public Slider slEnergia;
    public Text txtNumGranada;
    
    public GameObject[] bullets;
    public GameObject forceShield;
    public GameObject Granada, MuzzleFlash, TelaGameOver, TelaGamePlay, ExplosaoGameOver, Fire;
    public Vector3 offSet;
    public float fireRate;
    public Joystick joystick;

    private Rigidbody2D rb;
    private CameraShake cs;
    private SoundManager emissor;
    private float auxTimer;
    private float energiaAtual;
    private bool peganoFogo;
    private int idTiro;

    public static int qtdGranadas = 0;
    public static bool atirando;

    public float veloMovimento = 5.0f;
    private float refenergiaTiro = 100f;
    public float VeloGranada = 200f;

    void Start()
    {
        Time.timeScale = 1;
        emissor = FindObjectOfType<SoundManager>();
        cs = FindObjectOfType<CameraShake>();
        rb = GetComponent<Rigidbody2D>();
        atirando = false;
        // The inspector fireRate is kept here because fireRate itself is then used as the shot
        // countdown.
        auxTimer = fireRate;
        CarregarAprimoramentos();

        // Inicialmente o jogador começará sem granadas, justo para aumentar a dificuldade
        qtdGranadas = 0;
        AtualizarQtdGranada();
    }

    /// <summary>
    /// Saved upgrades: each ammo level adds 50 energy, so level 2 gives 200. The speed level adds
    /// directly to veloMovimento.
    /// </summary>
    void CarregarAprimoramentos()
    {
        // Setando a nova energia gerada pelas municoes
        refenergiaTiro = 100 + PlayerPrefs.GetInt("ammo") * 50;
        // Carregando essa nova energia
        energiaAtual = refenergiaTiro;
        // Adicionando a nova velocidade aprimorada
        veloMovimento = veloMovimento + PlayerPrefs.GetInt("speed");
    }

    void AtualizarQtdGranada()
    {
        txtNumGranada.text = qtdGranadas.ToString();
    }

    IEnumerator DestruirViruses()
    {
        // The enemy list is taken once. Each enemy needs a MatadorInimigos, and they are removed
        // one per 0.01 s wait.
        GameObject[] Viruses = GameObject.FindGameObjectsWithTag("Inimigo");
        foreach (GameObject Virus in Viruses)
        {
            MatadorInimigos m = Virus.GetComponent<MatadorInimigos>();
            m.DestruirGameOver();
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Timeline: the explosion appears at 0 s and is removed at 2.6 s. At 2 s come the shake, enemy
    /// cleanup and hidden sprite, and the game-over screen shows at 3.3 s.
    /// </summary>
    IEnumerator GameOver()
    {
        MuzzleFlash.SetActive(false);
        TelaGamePlay.SetActive(false);
        // StartCoroutine runs up to the first wait at once, so later collisions, movement and
        // firing already see the game as over.
        VelocidadeInimigos.GameOver = true;

        emissor.PlaySound(somGameOver, 1.0f);

        GameObject ex = Instantiate(ExplosaoGameOver, transform.position, Quaternion.identity);
        rb.velocity = Vector3.zero;
        // Com o  shake e a explosao + assustarao o cara
        Destroy(ex, 2.6f);
        yield return new WaitForSeconds(2f);
        cs.Shake(0.38f, 5f, 1.2f);
        emissor.PlaySound(somExplosaoPlayer, 1.0f);
        StartCoroutine(DestruirViruses());
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(1.3f);
        TelaGameOver.SetActive(true);
    }

    IEnumerator PegouFogo()
    {
        // This is toggled, not set. The pickup only starts it while false, so it ends false again.
        // While true, enemy contact is ignored.
        peganoFogo = !peganoFogo;
        emissor.PlaySound(somFire, 1.0f);
        // Pegando a velocidade do player antes dele pegar o fogo
        float auxVelo = veloMovimento;

        // Aumentando a velocidade dele em pegar o lança chamas
        veloMovimento = 2.8f * veloMovimento;

        // 45 spawns 0.025 s apart give about 1.1 s at 2.8 times speed, so a speed of 5 becomes 14.
        for (int i = 0; i < 45; i++)
        {
            // Spawn de varios lancas chamas, to que a explosão dos inimigos parece até mais forte
            GameObject fire = Instantiate(Fire, transform.position, Quaternion.identity);
            Destroy(fire, 4f);
            yield return new WaitForSeconds(0.025f);
        }

        // Retornando a velocidade normal
        veloMovimento = auxVelo;
        // Immunity to enemy contact lasts another 0.5 s after normal speed returns.
        yield return new WaitForSeconds(0.5f);
        peganoFogo = !peganoFogo;
    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        // A colisão pode ocorrer quando a explosão do jogador chegar em alguns inimigos, assim duas coisas seriam chamadas: GameOver e a colisão dele com o jogador
        // Pra evitar esse bug foi colocado essa lógica de não chega GameOver caso ja estivesse acarrender o jogo
        if (VelocidadeInimigos.GameOver == true)
        {
            // Caso o jogador tivesse germinado, ele ainda poderia se mover com o joystick, então é necessário zerar o seu movimento
            rb.velocity = Vector3.zero;
            return;
        }

        if (collision.gameObject.CompareTag("Inimigo") && peganoFogo == false)
        {
            StartCoroutine(GameOver());
        }

        if (collision.gameObject.CompareTag("FireSpeed"))
        {
            Destroy(collision.gameObject);
            SpawnerBonus.qtdBonus--;
            rb.velocity = Vector3.zero;
            // Evitar que várias instancias dessa coroutine seja chamada

            if (peganoFogo == true)
                return;
            StartCoroutine(PegouFogo());
        }

        if (collision.gameObject.CompareTag("BombPickUp"))
        {
            Destroy(collision.gameObject);
            SpawnerBonus.qtdBonus--;
            rb.velocity = Vector3.zero;
        }

        if (collision.gameObject.CompareTag("Granada"))
        {
            // Adicionando mais 3 granadas ao player
            qtdGranadas += 3;
            SpawnerBonus.qtdBonus--;
            emissor.PlaySound(somPickUpGranada, 1.0f);
            Destroy(collision.gameObject);
            AtualizarQtdGranada();
            rb.velocity = Vector3.zero; 
        }

        if (collision.gameObject.CompareTag("shield"))
        {
            forceShield.SetActive(true);
            SpawnerBonus.qtdBonus--;
            Destroy(collision.gameObject);
            // If a shield is already running, the pickup adds another full period to its remaining
            // timer.
            if (DesativadorShield.isShield)
                DesativadorShield.timer += DesativadorShield.timerOficial;
            rb.velocity = Vector3.zero;
        }
    }

    void ControladorMovimento()
    {
        // Caso o player ficasse parado, ele ainda poderia mover a rotação dele so pelo joystick, logo corrigir isso pegando dps que ele morre o move = 0
        float move_horizontal = VelocidadeInimigos.GameOver == true ? 0 : joystick.Horizontal;
        float move_vertical = VelocidadeInimigos.GameOver == true ? 0 : joystick.Vertical;

        Vector3 movimento = new Vector3(move_horizontal, move_vertical, 0f);
        if (movimento != Vector3.zero)
        {
            // drecao pra onde o cara ta andando
            float ang = Mathf.Atan2(-movimento.x, movimento.y) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
        }

        transform.Translate(movimento * veloMovimento * Time.deltaTime, Space.World);
    }

    /* Os métodos é para poder funcionar com o PC e Mobile mas para Mobile eh top
     * Não posso chamar um método soh e para os dois
     */
    public void ApertouAtirar()
    {
        // The same button or Space starts and stops continuous fire.
        atirando = !atirando;
        if (atirando == false)
            MuzzleFlash.SetActive(false);
    }

    public void LancarGranada()
    {
        if (qtdGranadas == 0)
        {
            return;
        }
        GameObject granada = Instantiate(Granada, transform.position + offSet, transform.rotation);
        Rigidbody2D rbGranada = granada.GetComponent<Rigidbody2D>();
        // The grenade is thrown along -transform.up, opposite to the heading set while moving.
        rbGranada.AddForce(-transform.up * VeloGranada);
        qtdGranadas--;
        AtualizarQtdGranada();
    }

    void Atirar()
    {
        // Evitar que atire depois do game over
        if (VelocidadeInimigos.GameOver == true)
        {
            // Nada de ocorrer algum bug doido, quando morrer não é para disparar nenhum projetil
            return;
        }
        // Only a negative value blocks firing, so a shot at 0 leaves -5. At 15 per second of
        // recharge, that takes about 0.33 s to recover.
        if (energiaAtual < 0)
        {
            MuzzleFlash.SetActive(false);
            return;
        }
        fireRate -= Time.deltaTime;

        if (fireRate < 0)
        {
            cs.Shake(0.2f, 1.5f, 0.6f);
            // The saved "shot" value picks the bullet prefab and must be a valid index into
            // bullets.
            GameObject bala = Instantiate(bullets[PlayerPrefs.GetInt("shot")], transform.position + offSet, transform.rotation);
            emissor.PlaySound(somTiro, 1.0f);
            MuzzleFlash.SetActive(true);
            Destroy(bala, 2.0f);

            energiaAtual -= 5;
            fireRate = auxTimer;
        }
    }

    void AtualizarBarraEnergia()
    {
        slEnergia.value = energiaAtual / refenergiaTiro;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            LancarGranada();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ApertouAtirar();
        }

        // Caso acontecesse algun problema de colicao, esse codigo garantiria que o player nao tivesse a velocidade diferente de 0
        rb.velocity = Vector3.zero;
        // The bar is drawn before this frame's recharge. Energy is not clamped, so it can pass the
        // maximum by one frame's gain.
        AtualizarBarraEnergia();
        // Controlando o acumulo de energia, ela nãoo pode ultrapassar o maximo
        if (energiaAtual < refenergiaTiro)
        {
            // A energia é recarregada a uma velocidade fixa
            energiaAtual += Time.deltaTime * 15f;
        }

        // Atirando com o dedo no touch screen do celular
        if (atirando == true)
        {
            Atirar();
        }
    }

    void FixedUpdate()
    {
        ControladorMovimento();
    }
}
