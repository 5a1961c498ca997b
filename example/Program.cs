// The start does the host's part: it builds the scene as the editor would and runs its commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Reads commands from standard input one line at a time until end of input, all run against one
// scene built once at the start.
var cena = new Cena();
string linha;
while ((linha = Console.ReadLine()) != null)
    cena.Executar(linha);

public class Cena
{
    public PlayerControl player;
    public GameObject camera;

    public Cena()
    {
        // Empties the engine's scene, pending destroys, keys, coroutines, started set and saved
        // prefs, and sets time to zero, so each Cena starts fresh; statics on the game's own
        // classes keep their values.
        Engine.Reset();
        var canvas = new GameObject("Canvas");
        new GameObject("SoundManager").AddComponent<AudioSource>().gameObject.AddComponent<SoundManager>();
        camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraShake>();
        var fade = new GameObject("Fade");
        // The FadeManager gets its image only after AddComponent has sent it Awake; the image
        // starts fully transparent.
        fade.AddComponent<FadeManager>().img = fade.AddComponent<Image>();
        fade.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        var ship = new GameObject("Player") { tag = "Player" };
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<SpriteRenderer>();
        player = ship.AddComponent<PlayerControl>();
        // Gives each public AudioClip field of PlayerControl a clip named after the field, so a
        // sound it plays prints as "sound <field> <volume>".
        foreach (var som in typeof(PlayerControl).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            som.SetValue(player, new AudioClip { name = som.Name });
        player.slEnergia = canvas.AddComponent<Slider>();
        player.txtNumGranada = canvas.AddComponent<Text>();
        // Prefabs stay out of Engine.objects, so they never update; only their Instantiate clones,
        // named with "(Clone)", join the scene.
        player.bullets = new[] { Engine.Prefab("Bala0"), Engine.Prefab("Bala1") };
        player.Granada = Engine.Prefab("Granada");
        player.Granada.AddComponent<Rigidbody2D>();
        player.MuzzleFlash = Objeto("MuzzleFlash", false);
        player.TelaGamePlay = Objeto("TelaGamePlay", true);
        player.TelaGameOver = Objeto("TelaGameOver", false);
        player.ExplosaoGameOver = Engine.Prefab("ExplosaoGameOver");
        player.Fire = Engine.Prefab("Fire");
        player.forceShield = Objeto("ForceShield", true);
        player.forceShield.AddComponent<DesativadorShield>();
        player.forceShield.SetActive(false);
        player.offSet = new Vector3(0, 0.5f, 0);
        player.fireRate = 0.1f;
        player.joystick = canvas.AddComponent<Joystick>();
    }

    static GameObject Objeto(string nome, bool ativo) => new GameObject(nome) { activeSelf = ativo };

    static float Numero(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only x and y, in invariant culture with up to two decimals: (5, -0.5, -10) prints as
    /// "5,-0.5".
    /// </summary>
    static string Pos(Vector3 v) => FormattableString.Invariant($"{v.x:0.##},{v.y:0.##}");

    GameObject Spawn(string tag)
    {
        // Name and tag are both the argument; only "Inimigo" objects get a MatadorInimigos.
        var obj = new GameObject(tag) { tag = tag };
        if (tag == "Inimigo")
            obj.AddComponent<MatadorInimigos>();
        return obj;
    }

    public void Executar(string linha)
    {
        // Extra spaces are dropped and a blank line gives no words, so it reaches case null;
        // missing or malformed arguments throw.
        var p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p.FirstOrDefault())
        {
            case null:
                return;
            case "pref":
                PlayerPrefs.SetInt(p[1], int.Parse(p[2]));
                return;
            case "stick":
                player.joystick.Horizontal = Numero(p[1]);
                player.joystick.Vertical = Numero(p[2]);
                return;
            case "key":
                // Only G and Space parse; Engine.Frame clears pressed keys, so a key counts for
                // the next frame only.
                Engine.Press(Enum.Parse<KeyCode>(p[1]));
                return;
            case "spawn":
                Spawn(p[1]);
                return;
            case "touch":
                // Delivers OnCollisionEnter2D to each of the player's components, with the new
                // object as the other side; no frame runs.
                Engine.Collide(player.gameObject, Spawn(p[1]));
                return;
            case "fade":
                // The first argument is true only for "1".
                FadeManager.Instance.Fade(p[1] == "1", Numero(p[2]));
                return;
            case "wait":
                // Time advances in 0.02 s frames with the count rounded: wait 1 runs 50 frames,
                // and the status line prints even when the count is zero.
                for (int i = (int)Math.Round(Numero(p[1]) / 0.02f); i > 0; i--)
                    Engine.Frame(0.02f);
                Console.WriteLine(FormattableString.Invariant(
                    $"pos={Pos(player.transform.position)} up={Pos(player.transform.up)} speed={player.veloMovimento:0.##} energy={player.slEnergia.value:0.###} grenades={player.txtNumGranada.text} firing={PlayerControl.atirando} muzzle={player.MuzzleFlash.activeSelf} shield={player.forceShield.activeSelf} gameplay={player.TelaGamePlay.activeSelf} gameover={player.TelaGameOver.activeSelf} sprite={player.GetComponent<SpriteRenderer>().color.a:0.##} camera={Pos(camera.transform.position)} fade={FadeManager.Instance.img.color.a:0.##}"));
                return;
            case "list":
                // Lists every scene object, inactive ones too, but no prefab.
                foreach (var g in Engine.objects)
                    Console.WriteLine($"{g.name} tag={g.tag} active={g.activeSelf} pos={Pos(g.transform.position)}");
                return;
        }
        Console.WriteLine("unknown: " + linha);
    }
}
