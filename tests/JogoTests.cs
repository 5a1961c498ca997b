/*
 * Drives a fresh Cena through the same text commands as the console program and checks the player,
 * the scene's objects and the game's statics. Nova clears the GameOver flag, builds a new scene,
 * which also resets the engine, and runs its lines; Rodar runs more lines on that scene, and Conta
 * counts scene objects by name, so clones are found as "Name(Clone)". Each "wait" advances 0.02 s
 * frames, so times in the tests move in steps of that frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene and the statics are shared: one class, so the tests run one at a time.
public class JogoTests
{
    /// <summary>
    /// Engine.Reset leaves game statics alone, so the GameOver flag is cleared here; other statics,
    /// such as SpawnerBonus.qtdBonus, carry over between tests.
    /// </summary>
    static Cena Nova(params string[] linhas)
    {
        VelocidadeInimigos.GameOver = false;
        var cena = new Cena();
        Rodar(cena, linhas);
        return cena;
    }

    static void Rodar(Cena cena, params string[] linhas)
    {
        foreach (var linha in linhas)
            cena.Executar(linha);
    }

    static int Conta(string nome) => Engine.objects.Count(g => g.name == nome);

    [Fact]
    public void FadeSobeEDesce()
    {
        var cena = Nova("fade 1 2", "wait 1");
        // Halfway through a 2 s fade the alpha should be near 0.5; the next 1.1 s passes the end,
        // so it is exactly 1.
        Assert.Equal(0.5f, FadeManager.Instance.img.color.a, 0.03f);
        Rodar(cena, "wait 1.1");
        Assert.Equal(1f, FadeManager.Instance.img.color.a);
        Rodar(cena, "fade 0 1", "wait 1.1");
        Assert.Equal(0f, FadeManager.Instance.img.color.a);
    }

    [Fact]
    public void AprimoramentosSalvos()
    {
        var cena = Nova("pref ammo 2", "pref speed 1", "key Space");
        // Runs single frames until the first Bala0 clone exists, so the energy checks below start
        // on the frame of the first shot.
        while (Conta("Bala0(Clone)") == 0)
            Rodar(cena, "wait 0.02");
        Assert.Equal(1f, cena.player.slEnergia.value);
        Rodar(cena, "wait 0.02");
        Assert.Equal(195f / 200, cena.player.slEnergia.value, 0.0001f);
        Assert.Equal(6f, cena.player.veloMovimento);
        Assert.Equal("0", cena.player.txtNumGranada.text);
    }

    [Fact]
    public void Movimento()
    {
        var cena = Nova("stick 1 0", "wait 1");
        var t = cena.player.transform;
        Assert.Equal(5f, t.position.x, 0.01f);
        Assert.Equal(1f, t.up.x, 0.001f);
        Rodar(cena, "stick 0 0", "wait 0.5", "touch Inimigo", "stick 0 1", "wait 0.5");
        Assert.Equal(5f, t.position.x, 0.01f);
        Assert.Equal(0f, t.position.y);
        Assert.Equal(1f, t.up.x, 0.001f);
    }

    [Fact]
    public void TiroContinuo()
    {
        var vistas = new System.Collections.Generic.HashSet<GameObject>();
        // Keeps every Bala1 clone ever seen, so shots destroyed later still count; the result is
        // the running total.
        int Tiros() { vistas.UnionWith(Engine.objects.Where(g => g.name == "Bala1(Clone)")); return vistas.Count; }
        var cena = Nova("pref shot 1", "key Space", "wait 0.2");
        Assert.True(PlayerControl.atirando && cena.player.MuzzleFlash.activeSelf && Tiros() > 0 && Conta("Bala0(Clone)") == 0);
        // The bar shows the energy left by the last frame: while it is negative, no shot leaves.
        int bloqueados = 0, total = 0;
        // total is taken in the loop's step, so from the second pass on it holds the count from
        // before this frame: a frame whose bar shows negative energy must add no shot.
        for (int i = 0; i < 300; i++, total = Tiros())
        {
            Rodar(cena, "wait 0.02");
            if (cena.player.slEnergia.value < 0)
            {
                bloqueados++;
                Assert.Equal(total, Tiros());
            }
        }
        Rodar(cena, "wait 1");
        Assert.True(bloqueados > 0 && Tiros() > total);
        // Waits for the flash to be on, so the second Space lands while firing and is expected to
        // stop it.
        while (!cena.player.MuzzleFlash.activeSelf)
            Rodar(cena, "wait 0.02");
        Rodar(cena, "key Space", "wait 0.02");
        Assert.False(PlayerControl.atirando || cena.player.MuzzleFlash.activeSelf);
        total = Tiros();
        Rodar(cena, "wait 0.5");
        Assert.Equal(total, Tiros());
    }

    [Fact]
    public void Granadas()
    {
        var cena = Nova("key G", "wait 0.02");
        Assert.Equal(0, Conta("Granada(Clone)"));
        Assert.Equal("0", cena.player.txtNumGranada.text);
        Rodar(cena, "touch Granada");
        Assert.Equal("3", cena.player.txtNumGranada.text);
        Rodar(cena, "stick 1 0", "wait 0.1", "key G");
        // Runs one 0.04 s frame directly, with no status line.
        Engine.Frame(0.04f);
        var granada = Engine.objects.Single(g => g.name == "Granada(Clone)").GetComponent<Rigidbody2D>();
        // Exact match through the stub's component-wise ==.
        Assert.True(granada.velocity == -cena.player.transform.up * cena.player.VeloGranada);
        Assert.Equal("2", cena.player.txtNumGranada.text);
    }

    [Fact]
    public void FireSpeed()
    {
        var cena = Nova("touch FireSpeed", "wait 0.5", "touch Inimigo", "touch FireSpeed", "wait 0.02");
        Assert.Equal(14f, cena.player.veloMovimento, 0.001f);
        Rodar(cena, "wait 1.5");
        Assert.Equal(5f, cena.player.veloMovimento, 0.001f);
        Assert.Equal(45, Conta("Fire(Clone)"));
        Rodar(cena, "touch Inimigo", "wait 0.02");
        Assert.True(cena.player.TelaGamePlay.activeSelf);
        Rodar(cena, "wait 0.3", "touch Inimigo");
        Assert.False(cena.player.TelaGamePlay.activeSelf);
    }

    [Fact]
    public void Escudo()
    {
        var cena = Nova("touch shield", "wait 4.9");
        var escudo = cena.player.forceShield;
        Assert.True(escudo.activeSelf);
        Rodar(cena, "wait 0.2");
        Assert.False(escudo.activeSelf);
        // A second pickup 4 s in is expected to keep the shield on at 9.9 s and off by 10.1 s
        // after the first.
        Rodar(cena, "touch shield", "wait 4", "touch shield", "wait 5.9");
        Assert.True(escudo.activeSelf);
        Rodar(cena, "wait 0.2");
        Assert.False(escudo.activeSelf);
    }

    [Fact]
    public void BombPickUp()
    {
        // qtdBonus is static and not reset, so the test reads it first and expects one less after
        // the pickup.
        int antes = SpawnerBonus.qtdBonus;
        Nova("touch BombPickUp", "wait 0.02");
        Assert.Empty(GameObject.FindGameObjectsWithTag("BombPickUp"));
        Assert.Equal(antes - 1, SpawnerBonus.qtdBonus);
    }

    [Fact]
    public void GameOver()
    {
        var cena = Nova("spawn Inimigo", "key Space", "wait 0.2", "touch Inimigo");
        var player = cena.player;
        Assert.False(player.TelaGamePlay.activeSelf || player.MuzzleFlash.activeSelf);
        Rodar(cena, "wait 2.1");
        Assert.Equal(0f, player.GetComponent<SpriteRenderer>().color.a);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Inimigo"));
        Rodar(cena, "wait 1.1");
        Assert.False(player.TelaGameOver.activeSelf);
        Rodar(cena, "wait 0.1");
        Assert.True(player.TelaGameOver.activeSelf);
        // After game over, a touch and a Space press are expected to make neither an explosion nor
        // a shot.
        Rodar(cena, "touch Inimigo", "key Space", "wait 0.5");
        Assert.Equal(0, Conta("ExplosaoGameOver(Clone)") + Conta("Bala0(Clone)"));
        Assert.False(player.MuzzleFlash.activeSelf);
    }
}
