// The start: does the host's part. It builds the scene as the editor would, then reads commands
// from standard input, one a line, and runs frames of 0.02 s.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var cena = new Cena();
string linha;
while ((linha = Console.ReadLine()) != null)
    cena.Executar(linha);

public class Cena
{
    public PlayerControl player;
    public Joystick joystick;
    public Slider slEnergia;
    public Text txtNumGranada;
    public Image imgFade;
    public GameObject camera;

    public Cena()
    {
        Engine.Reset();
        var canvas = new GameObject("Canvas");
        slEnergia = canvas.AddComponent<Slider>();
        txtNumGranada = canvas.AddComponent<Text>();
        joystick = canvas.AddComponent<Joystick>();
        new GameObject("SoundManager").AddComponent<AudioSource>().gameObject.AddComponent<SoundManager>();
        camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraShake>();
        var fade = new GameObject("Fade");
        imgFade = fade.AddComponent<Image>();
        imgFade.color = new Color(1, 1, 1, 0);
        fade.AddComponent<FadeManager>().img = imgFade;

        var ship = new GameObject("Player") { tag = "Player" };
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<SpriteRenderer>();
        player = ship.AddComponent<PlayerControl>();
        foreach (var som in typeof(PlayerControl).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            som.SetValue(player, new AudioClip { name = som.Name });
        player.slEnergia = slEnergia;
        player.txtNumGranada = txtNumGranada;
        player.bullets = new[] { Engine.Prefab(new GameObject("Bala0")), Engine.Prefab(new GameObject("Bala1")) };
        player.Granada = Engine.Prefab(new GameObject("Granada"));
        player.Granada.AddComponent<Rigidbody2D>();
        player.MuzzleFlash = Objeto("MuzzleFlash", false);
        player.TelaGamePlay = Objeto("TelaGamePlay", true);
        player.TelaGameOver = Objeto("TelaGameOver", false);
        player.ExplosaoGameOver = Engine.Prefab(new GameObject("ExplosaoGameOver"));
        player.Fire = Engine.Prefab(new GameObject("Fire"));
        player.forceShield = Objeto("ForceShield", true);
        player.forceShield.AddComponent<DesativadorShield>();
        player.forceShield.SetActive(false);
        player.offSet = new Vector3(0, 0.5f, 0);
        player.fireRate = 0.1f;
        player.joystick = joystick;
    }

    static GameObject Objeto(string nome, bool ativo) => new GameObject(nome) { activeSelf = ativo };

    static float Numero(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static string Pos(Vector3 v) => FormattableString.Invariant($"{v.x:0.##},{v.y:0.##}");

    GameObject Spawn(string tag)
    {
        var obj = new GameObject(tag) { tag = tag };
        if (tag == "Inimigo")
            obj.AddComponent<MatadorInimigos>();
        return obj;
    }

    public void Executar(string linha)
    {
        var p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p.FirstOrDefault())
        {
            case null:
                return;
            case "pref":
                PlayerPrefs.SetInt(p[1], int.Parse(p[2]));
                return;
            case "stick":
                joystick.Horizontal = Numero(p[1]);
                joystick.Vertical = Numero(p[2]);
                return;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(p[1]));
                return;
            case "spawn":
                Spawn(p[1]);
                return;
            case "touch":
                Engine.Collide(player.gameObject, Spawn(p[1]));
                return;
            case "fade":
                FadeManager.Instance.Fade(p[1] == "1", Numero(p[2]));
                return;
            case "wait":
                for (int i = (int)Math.Round(Numero(p[1]) / 0.02f); i > 0; i--)
                    Engine.Frame(0.02f);
                Console.WriteLine(FormattableString.Invariant(
                    $"pos={Pos(player.transform.position)} up={Pos(player.transform.up)} speed={player.veloMovimento:0.##} energy={slEnergia.value:0.###} grenades={txtNumGranada.text} firing={PlayerControl.atirando} muzzle={player.MuzzleFlash.activeSelf} shield={player.forceShield.activeSelf} gameplay={player.TelaGamePlay.activeSelf} gameover={player.TelaGameOver.activeSelf} sprite={player.GetComponent<SpriteRenderer>().color.a:0.##} camera={Pos(camera.transform.position)} fade={imgFade.color.a:0.##}"));
                return;
            case "list":
                foreach (var g in Engine.objects)
                    Console.WriteLine($"{g.name} tag={g.tag} active={g.activeSelf} pos={Pos(g.transform.position)}");
                return;
        }
        Console.WriteLine("unknown: " + linha);
    }
}
