/*
 * Drives the game through Program's text commands and checks the resulting objects, texts and
 * scene names. Each test begins with Program.Start, which clears the shared object list, and most
 * then call StartRun to reach the Start scene. Commands go through Play, which fails the test when
 * Program rejects one, so a misspelt name or a button absent from the current scene fails early. A
 * requested load happens only at the start of the following frame, which is why many sequences end
 * with an extra "frame".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// One class, so the tests share the engine's static state one at a time.
public class GameTests
{
    /// <summary>
    /// The first active Player, or null in scenes without one.
    /// </summary>
    static Player P => Object.FindAnyObjectByType<Player>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Counts inactive objects too, by exact name.
    /// </summary>
    static int Count(string name) => SceneManager.objects.Count(o => o.name == name);

    static void Play(params string[] commands)
    {
        foreach (var c in commands) Assert.DoesNotContain("no such", Program.Run(c));
    }

    static Player StartRun()
    {
        Program.Start();
        // Inicio's handler runs in the first frame. The load it requests builds the Start scene
        // and starts its scripts in the second frame.
        Play("button Inicio", "frame");
        return P;
    }

    [Fact]
    public void MenuHidesPanelsShowsThemStartsAndQuits()
    {
        Program.Start();
        var menu = Object.FindAnyObjectByType<EventSystem>();
        Assert.False(menu.menuCreditos.activeSelf || menu.menuSobre.activeSelf);
        Play("button Creditos");
        Assert.True(menu.menuCreditos.activeSelf && !menu.menuSobre.activeSelf);
        Play("button Sobre");
        Assert.True(menu.menuSobre.activeSelf);
        var quit = false;
        // Subscribed here because tests call Start directly and never run Main's handler.
        Application.quitting += () => quit = true;
        Play("button Sair", "button Inicio", "frame");
        Assert.True(quit);
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void LevelPlacesObstaclesAndBubbles()
    {
        StartRun();
        var level = Object.FindAnyObjectByType<Cenario>();
        Assert.Same(Resources.Load<GameObject>("Objects/Coral"), level.armadilhaPrefab);
        Assert.Equal((20, 20), (Count("Armadilha"), Count("Bolha")));
        Assert.All(level.armadilhaGO.Concat(level.bolhasGO).Select(o => o.transform.position), p =>
            Assert.True(p.x == (int)p.x && p.z == (int)p.z && p.x >= -100 && p.x < 100 && p.z >= -100 && p.z < 100));
    }

    [Theory]
    [InlineData("Agua", "Coral")]
    [InlineData("Terra", "Rochas")]
    [InlineData("Ar", "Aviao")]
    [InlineData("Vazio", "Planeta")]
    [InlineData("Fogo", "Fogueira")]
    public void EachLevelPicksItsPrefabAndGrowsWithTheScore(string scene, string prefab)
    {
        var player = StartRun();
        player.pontuacao = 50;
        // Non-Start scenes build no player, so this one is kept across the load. With a score of
        // 50, each level then holds 25 of each kind, against 20 in Start.
        Object.DontDestroyOnLoad(player.gameObject);
        SceneManager.LoadScene(scene);
        Play("frame");
        Assert.Same(Resources.Load<GameObject>("Objects/" + prefab), Object.FindAnyObjectByType<Cenario>().armadilhaPrefab);
        Assert.Equal((25, 25), (Count("Armadilha"), Count("Bolha")));
    }

    [Fact]
    public void PlayerRunsAtItsSpeedAFrameLateAndTurnsOnClicks()
    {
        var player = StartRun();
        var t = player.transform;
        Assert.Same(t, Object.FindAnyObjectByType<Camera>().transform.parent);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play("frame", "click 0", "frame", "click 1", "click 1", "frame");
        Assert.Equal(-0.1f, t.position.x, 3);
        Assert.Equal(0.3f, t.position.z, 3);
        // Seven Updates so far: the one in StartRun's loading frame and the six frames run here.
        Assert.Equal(7, player.time);
        player.pontuacao = 50;
        Play("frame", "frame");
        Assert.Equal(1.1f, t.position.x, 3);
    }

    [Fact]
    public void TouchingABubbleScoresPlaysAndRemovesIt()
    {
        var player = StartRun();
        var bubble = GameObject.Find("Bolha");
        Play("touch Bolha");
        Assert.Equal(1, player.pontuacao);
        Assert.Contains(SceneManager.objects, o => o.GetComponent<AudioSource>() is { isPlaying: true });
        Assert.DoesNotContain(bubble, SceneManager.objects);
    }

    [Fact]
    public void HittingAnObstacleAtTheLastLifeEndsTheRun()
    {
        var player = StartRun();
        var obstacle = GameObject.Find("Armadilha");
        Play("touch Armadilha");
        Assert.Equal(0, player.vida);
        Assert.Equal(Vector3.zero, obstacle.transform.position);
        // The Canvas is already gone in the touch frame, because destroys run at that frame's end.
        // The scene change waits for the next frame.
        Assert.Null(GameObject.Find("Canvas"));
        Play("frame");
        Assert.Equal("Final", Scene);
        Assert.Same(player, P);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void AHitWithLivesLeftKeepsTheRun()
    {
        var player = StartRun();
        player.vida = 2;
        Play("touch Armadilha", "frame");
        Assert.Equal((1, "Start"), (player.vida, Scene));
    }

    [Fact]
    public void PortalLoadsARandomLevelKeepingThePlayerAndTheHud()
    {
        var player = StartRun();
        player.pontuacao = 50;
        Play("touch Portal 1");
        Assert.Equal(-20.1f, player.transform.position.z, 3);
        Play("frame");
        Assert.Contains(Scene, new[] { "Agua", "Terra", "Ar", "Vazio", "Fogo" });
        Assert.Same(player, P);
        Assert.NotNull(GameObject.Find("Canvas"));
        Assert.Equal(25, Count("Armadilha"));
    }

    [Fact]
    public void HudShowsScoreLivesAndThousandsOfFrames()
    {
        var player = StartRun();
        // Together with StartRun's loading frame this makes 999 Updates, which still show as 0;
        // the thousandth turns the timer to 1.
        Play("frame 998");
        Assert.Equal(("Pontuação: 0", "Vida: 1", "0"), (player.pontos.text, player.vidaUI.text, player.timer.text));
        Play("frame");
        Assert.Equal("1", player.timer.text);
    }

    [Theory]
    [InlineData("TenteNovamente", "Start")]
    [InlineData("VoltarMenu", "Menu")]
    public void GameOverShowsTheRunAndLeavesWithoutThePlayer(string button, string scene)
    {
        var player = StartRun();
        (player.pontuacao, player.time) = (7, 3000);
        Play("touch Armadilha", "frame");
        var final = Object.FindAnyObjectByType<EventSystem>();
        // 3000 frames show as 3 on the final screen.
        Assert.Equal(("7", "3"), (final.pontuacao.text, final.tempo.text));
        Play("button " + button, "frame");
        Assert.Equal(scene, Scene);
        Assert.DoesNotContain(player.gameObject, SceneManager.objects);
        // Leaving Final drops the old player. Start builds a fresh one with score 0, while Menu
        // has none, so P is null there.
        Assert.Equal(scene == "Start" ? 0 : null, P?.pontuacao);
    }
}
