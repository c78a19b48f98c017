// The host's part, for the scene files, which are not here: it builds each scene's objects as the scripts look them up,
// hands blank placeholder prefabs to Resources and turns typed commands into frames with the host's events.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Split with no arguments cuts at whitespace. Build gives Menu the first four names and Final
    /// the last two, and the button command accepts only these.
    /// </summary>
    static readonly string[] buttons = "Inicio Creditos Sobre Sair TenteNovamente VoltarMenu".Split();
    static bool quit;

    static void Main()
    {
        Application.quitting += () => quit = true;
        Start();
        System.Console.WriteLine(State());
        // Reads one command per line until input ends or a frame has raised Application.quitting,
        // and prints the state after each command.
        for (string line; !quit && (line = System.Console.ReadLine()) != null;) System.Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        // Start can run more than once in a process, so objects left from an earlier run are
        // dropped. The builder is set before the load that calls it.
        SceneManager.objects.Clear();
        SceneManager.build = Build;
        // Made before the first load, so they stay in no scene.
        foreach (var prefab in "Coral Rochas Planeta Fogueira Aviao BolhaAzul".Split())
        {
            var g = new GameObject(prefab);
            // Only BolhaAzul gets a trigger collider; the touch command reads that flag to choose
            // between the trigger and collision messages.
            g.AddComponent<Collider>().isTrigger = prefab == "BolhaAzul";
            if (prefab == "BolhaAzul") g.AddComponent<AudioSource>();
            Resources.assets["Objects/" + prefab] = g;
        }
        SceneManager.LoadScene("Menu");
        Application.Frame();
    }

    public static string Run(string line)
    {
        // Splits at the first space only, so names with spaces survive: "touch Portal 1" gives the
        // name "Portal 1".
        var words = line.Split(' ', 2);
        var name = words.Length > 1 ? words[1] : "";
        var target = GameObject.Find(name);
        var player = Object.FindAnyObjectByType<Player>()?.gameObject;
        switch (words[0])
        {
            // A bare "frame" means one frame and "frame 998" runs 998. A negative count runs none,
            // and text that is not a number falls to default.
            case "frame" when int.TryParse(name == "" ? "1" : name, out var frames):
                while (frames-- > 0) Application.Frame();
                break;
            case "click" when name is "0" or "1":
                // Set inside the frame, after Start and before Update. Frame clears it at the end,
                // so each click is seen for one frame only.
                Application.Frame(() => Input.pressed = int.Parse(name));
                break;
            case "touch" when target != null && player != null:
                // Looked up again in the frame, after a pending load.
                Application.Frame(() =>
                {
                    var other = GameObject.Find(name);
                    var collider = other?.GetComponent<Collider>();
                    // A trigger collider, such as each Portal's, goes to OnTriggerEnter. Any other
                    // found object, even one with no collider, goes to OnCollisionEnter, and a
                    // name no longer active sends nothing.
                    if (collider != null && collider.isTrigger) player.SendMessage("OnTriggerEnter", collider);
                    else if (other != null) player.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
                });
                break;
            case "button" when target != null && buttons.Contains(name):
                // The button's name becomes the method name sent to the EventSystem's scripts;
                // without an EventSystem nothing happens.
                Application.Frame(() => GameObject.Find("EventSystem")?.SendMessage(name));
                break;
            default:
                return "no such command or name: " + line;
        }
        return State();
    }

    static void Build(string scene)
    {
        if (scene is "Menu" or "Final")
        {
            var events = new GameObject("EventSystem").AddComponent<EventSystem>();
            if (scene == "Menu") (events.menuCreditos, events.menuSobre) = (new GameObject("MenuCreditos"), new GameObject("MenuSobre"));
            else (events.pontuacao, events.tempo) = (Text("Pontuacao", null), Text("Tempo", null));
            foreach (var b in scene == "Menu" ? buttons[..4] : buttons[4..]) new GameObject(b);
            return;
        }
        new GameObject("Cenario").AddComponent<Cenario>();
        for (int i = 1; i <= 4; i++) new GameObject("Portal " + i).AddComponent<Collider>().isTrigger = true;
        // Other levels get only their Cenario and four trigger portals, so any player there must
        // be one kept across the load.
        if (scene != "Start") return;
        new GameObject("Main Camera").AddComponent<Camera>();
        var canvas = new GameObject("Canvas").transform;
        var player = new GameObject("Player").AddComponent<Player>();
        player.rb = player.gameObject.AddComponent<Rigidbody>();
        (player.pontos, player.vidaUI, player.timer) = (Text("Pontos", canvas), Text("Vida", canvas), Text("Timer", canvas));
    }

    static TextMeshProUGUI Text(string name, Transform canvas)
    {
        var g = new GameObject(name);
        g.transform.SetParent(canvas, false);
        return g.AddComponent<TextMeshProUGUI>();
    }

    static string State()
    {
        var p = Object.FindAnyObjectByType<Player>()?.transform.position;
        return string.Join(" | ", new[]
        {
            SceneManager.GetActiveScene().name,
            string.Join(", ", SceneManager.objects.GroupBy(o => o.activeSelf ? o.name : o.name + " (hidden)")
                .Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key)),
            string.Join(", ", SceneManager.objects.Select(o => o.GetComponent<TextMeshProUGUI>()?.text).Where(t => t != null)),
            p == null ? "" : $"player at {p.Value.x:0.##}, {p.Value.y:0.##}, {p.Value.z:0.##}",
        }.Where(s => s != ""));
    }
}
