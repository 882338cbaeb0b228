// The host's part, which the Unity player does for the real game: it registers the prefabs, builds
// each scene in code when it is loaded, and runs frames from the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Program keeps no state of its own: what it builds lives in the static Engine, Resources, Input
/// and SceneManager, so Setup has to run before Run, and again for each fresh run.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Setup();
        Console.WriteLine(Screen());
        // The loop ends when ReadLine gives null at the end of input, and each command's screen or
        // usage line is printed as it comes.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Registers the prefabs and runs the splash's first frame, as the player does when it starts.
    /// </summary>
    public static void Setup()
    {
        // With the invariant culture, float.TryParse in Run reads "0.5" and Screen prints decimal
        // points whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The prefabs from an earlier Setup were taken off roots, so Reset leaves them alone, and
        // the Prefab calls below replace them by name in Resources.prefabs.
        Engine.Reset();
        // The view is 8.89 by 5 half-extents, a 16:9 screen. The walls and the collector of the
        // game scene are placed from it, and a sprite outside it turns invisible.
        Engine.view = new Vector3(5f * 16f / 9f, 5f);
        // Engine.Step calls Build with the index whenever a scene load is pending.
        Engine.build = Build;
        GameObject particle = Prefab("Particle", "particula");
        particle.tag = "Particle";
        particle.AddComponent<Rigidbody2D>();
        Box(particle, 0.2f, 0.2f, false);
        particle.AddComponent<Particula>();
        particle.AddComponent<DestruidorParticula>();
        Prefab("BGMDia").AddComponent<AudioSource>();
        Prefab("BGMNoite").AddComponent<AudioSource>();
        foreach (string name in new[] { "diafundo", "noitefundo", "dia", "noite", "diacanhao", "noitecanhao" })
        {
            Prefab(name, name);
        }
        foreach (GameObject dialogo in new[] { Prefab("dialogoDia"), Prefab("dialogoNoite") })
        {
            // Jogar is bound on the prefab, as in the editor; AbreJogo only loads the game.
            Button(dialogo, "Jogar", -1f, dialogo.AddComponent<NewGame>().AbreJogo);
        }
        // This is a Sprite, not a GameObject, kept in the same table so that Resources.Load finds
        // it by name.
        Resources.prefabs["gordon2"] = new Sprite { name = "gordon2" };
        // LoadScene only marks the scene as pending. The Step then builds it, wakes and starts its
        // scripts and runs its first frame.
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>
    /// Runs one typed command and gives the screen after it, or a line of usage.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words. A blank line has a
        // null command and ends at the usage line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), name = words.ElementAtOrDefault(1);
        KeyCode key = 0;
        if (command == "click" && words.Length == 2)
        {
            // Only shown objects are searched, so a button under an inactive parent or a disabled
            // Canvas can't be clicked. Of several with that name, the first in parents-first order
            // wins.
            GameObject button = Shown(Engine.roots).Select(s => s.g).FirstOrDefault(g => g.name == name && g.GetComponent<Button>());
            if (!button)
            {
                return "no button " + name + " is shown";
            }
            // The click runs the onClick handlers at once. The single Step then applies any scene
            // load they asked for before the screen is printed.
            ExecuteEvents.Execute(button, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
            Engine.Step();
        }
        else if (words.Length <= 3 && float.TryParse(words.Length == 3 ? words[2] : command == "wait" ? name : "0.02", out float seconds)
            && (command == "wait" && words.Length == 2 || command == "key" && Enum.TryParse(name, out key) && Enum.IsDefined(key)))
        {
            // Reaching here means the seconds parsed: the third word, else wait's second word,
            // else 0.02, so a bare key is held for one frame. The key must parse and also be a
            // defined KeyCode, so a number such as 7 is refused.
            if (command == "key")
            {
                Input.held.Add(key);
            }
            // The frame count is seconds / 0.02, rounded. For example, "wait 1.9" runs 95 frames,
            // and zero or negative seconds run none.
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Engine.Step();
            }
            // Keys are released after the command. Because Step copies held into last each frame,
            // the next key command is a fresh key-down.
            Input.held.Clear();
        }
        else
        {
            return "commands: wait S | key LeftArrow|RightArrow|Space [S] | click NAME";
        }
        return Screen();
    }

    /// <summary>
    /// The active objects under their parents; what is under a disabled Canvas is hidden.
    /// </summary>
    static IEnumerable<(GameObject g, int depth)> Shown(IEnumerable<GameObject> objects, int depth = 0)
    {
        foreach (GameObject g in objects.Where(g => g.activeInHierarchy))
        {
            yield return (g, depth);
            Canvas canvas = g.GetComponent<Canvas>();
            // A disabled Canvas still lists itself but none of its children. Each level down adds
            // one to depth, which Screen turns into two spaces.
            foreach ((GameObject, int) child in Shown(canvas && !canvas.enabled ? new GameObject[0] : g.transform.Cast<Transform>().Select(t => t.gameObject), depth + 1))
            {
                yield return child;
            }
        }
    }

    static string Screen()
    {
        // The first line holds the scene index and the game time. Then comes one line per shown
        // object, with its rounded world position, a nonzero z angle, its sprite's name, ♪ while
        // its audio plays, and the collector's atingidos count.
        string screen = $"scene {Engine.scene}, {Time.time:0.00} s\n";
        foreach ((GameObject g, int depth) in Shown(Engine.roots))
        {
            Vector3 p = g.transform.position;
            // The angle is rounded before the modulo, so 359.6 becomes 360, then 0, and is left
            // off.
            double angle = Math.Round(g.transform.rotation.eulerAngles.z) % 360;
            SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
            AudioSource audio = g.GetComponent<AudioSource>();
            ContadorDePontos coletor = g.GetComponent<ContadorDePontos>();
            // Adding 0.0 turns a rounded -0 into 0, so a slightly negative coordinate prints as 0
            // rather than -0.
            screen += $"{new string(' ', 2 * depth)}{g.name} ({Math.Round(p.x, 2) + 0.0}, {Math.Round(p.y, 2) + 0.0}){(angle != 0 ? $" {angle}°" : "")}"
                + $"{(renderer && renderer.sprite ? " " + renderer.sprite.name : "")}{(audio && audio.isPlaying ? " ♪" : "")}{(coletor ? " atingidos " + coletor.atingidos : "")}\n";
        }
        return screen;
    }

    static GameObject Prefab(string name, string sprite = null)
    {
        GameObject g = Make(name, sprite: sprite);
        // Off roots, the prefab is never stepped or shown and survives Reset. It lives only in
        // Resources.prefabs, from which Instantiate copies it.
        Engine.roots.Remove(g);
        Resources.prefabs[name] = g;
        return g;
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged", GameObject parent = null, string sprite = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        // The position is set before parenting, and SetParent keeps the world position, so x and y
        // are world coordinates even for a child.
        g.transform.position = new Vector3(x, y);
        g.transform.SetParent(parent?.transform);
        if (sprite != null)
        {
            g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        }
        return g;
    }

    static void Box(GameObject g, float width, float height, bool trigger)
    {
        Collider2D box = g.AddComponent<Collider2D>();
        // The size is the full width and height, centred on the object's position.
        box.size = new Vector3(width, height);
        box.isTrigger = trigger;
    }

    static void Button(GameObject parent, string name, float y, Action onClick)
    {
        // The button takes its parent's x and the given world y. The handler is added to onClick.
        Make(name, parent.transform.position.x, y, parent: parent).AddComponent<Button>().onClick += onClick;
    }

    /// <summary>
    /// ShootExit children at that distance, turned by each angle so that their up points outward.
    /// </summary>
    static void Exits(GameObject parent, float distance, params float[] angles)
    {
        foreach (float angle in angles)
        {
            // For example, distance 0.8 at angle 90 turns (0, 0.8) into (-0.8, 0), left of the
            // parent, while angle 0 is straight above it.
            Vector3 p = parent.transform.position + Quaternion.Euler(0f, 0f, angle) * new Vector3(0f, distance);
            Make("ShootExit", p.x, p.y, "ShootExit", parent).transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }

    static Atomo Atom(float x, float y, params float[] exits)
    {
        GameObject atom = Make("Atomo", x, y, "Atom", sprite: "atomo");
        Box(atom, 1f, 1f, true);
        atom.AddComponent<AudioSource>().clipLength = 1f;
        // Without angles the atom gets four exits, at 0, 90, 180 and 270.
        Exits(atom, 0.8f, exits.Length > 0 ? exits : new[] { 0f, 90f, 180f, 270f });
        return atom.AddComponent<Atomo>();
    }

    /// <summary>
    /// Builds the scene of that build index: 0 splash, 1 menu, 2 game, 3 credits.
    /// </summary>
    static void Build(int scene)
    {
        if (scene == 0)
        {
            Make("Splash").AddComponent<Splash>();
            Make("BGM").AddComponent<BGMAudio>();
            return;
        }
        // The Canvas stands at x 0 in the menu and at -7 elsewhere, and its buttons take that x.
        GameObject canvas = Make("Canvas", scene == 1 ? 0f : -7f);
        ButtonListener listener = canvas.AddComponent<ButtonListener>();
        Canvas ui = canvas.AddComponent<Canvas>();
        if (scene == 3)
        {
            Make("Fundo").AddComponent<TrocaFundo>();
        }
        else
        {
            Make("Cenario").AddComponent<Cenario>();
        }
        if (scene == 1)
        {
            // The test expects only the splash's BGM to remain once the menu has loaded, even
            // though a second one is made here.
            Make("BGM").AddComponent<BGMAudio>();
            NewGame newGame = canvas.AddComponent<NewGame>();
            newGame.canvas = ui;
            newGame.titulo = Make("Titulo", 0f, 2.5f);
            newGame.menu = Make("Menu", 0f, -1f);
            newGame.gordon = Make("Gordon", 5f, -1f, sprite: "gordon");
            newGame.spot = Make("Spot");
            Button(canvas, "NovoJogo", 0f, newGame.OnNewGame);
            Button(canvas, "Continuar", -1f, listener.Continue);
            Button(canvas, "EditorDeFases", -2f, listener.LevelEditor);
            Button(canvas, "Instrucoes", -3f, listener.Instructions);
            Button(canvas, "Creditos", -4f, listener.Credits);
            return;
        }
        // Every scene but the splash and the menu gets a Menu button at the top.
        Button(canvas, "Menu", 4.5f, listener.MainMenu);
        if (scene == 2)
        {
            Button(canvas, "Reiniciar", 3.5f, listener.NewGame);
            // The cannon sits at the bottom, tagged Shooter, with three exits spread 20° apart.
            GameObject canhao = Make("Canhao", 0f, -4f, "Shooter");
            canhao.AddComponent<Disparador>();
            canhao.AddComponent<AudioSource>();
            Exits(canhao, 0.8f, -20f, 0f, 20f);
            GameObject alerta = Make("Alerta", 7f, -4f);
            ButtonListener alert = alerta.AddComponent<ButtonListener>();
            alert.alertButton = true;
            // With alertButton set, this listener's OnButtonClicked(0) is the Alerta button's only
            // handler.
            alerta.AddComponent<Button>().onClick += () => alert.OnButtonClicked(0);
            Atom(0f, 0f);
            Atom(-4f, 0f);
            Atom(4f, 0f, 0f, 45f, 90f, 135f, 180f, 225f, 270f, 315f).especial = true;
            Atom(-4f, 3f);
            GameObject coletor = Make("Coletor", 0f, -5f);
            coletor.AddComponent<ContadorDePontos>();
            // The collector spans the full screen width as a trigger, its top edge at y -4.5.
            Box(coletor, 2f * Engine.view.x, 1f, true);
            // Each wall's inner face lies exactly on the screen edge: for example, the centre is
            // at -9.39 and the half-width 0.5. At 12 tall, the walls cover the screen's height of
            // 10.
            Box(Make("ParedeEsquerda", -Engine.view.x - 0.5f), 1f, 12f, false);
            Box(Make("ParedeDireita", Engine.view.x + 0.5f), 1f, 12f, false);
        }
    }
}
