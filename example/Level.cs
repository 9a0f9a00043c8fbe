using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part: builds the level in code and plays it.
public static class Level
{
    public static GameObject Plumber, Madame, PlumberCamera, Canvas, Manager;
    public static RepairObject[] Pipes;
    public static Image WinnerText, LoserText;

    public static void Build()
    {
        // The invariant culture makes float.Parse in Play read '.' as the decimal point and makes
        // the reports print it, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.LoadScene(1);
        PlumberCamera = new GameObject("Plumber Camera", typeof(Camera), typeof(CameraControl));
        Canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        // This one slider object is handed to both pipes as their SliderUIPrefab; SliderOf reads
        // sliders from the Canvas's children instead.
        var slider = new GameObject("Slider", typeof(RectTransform), typeof(Slider));
        // OnSticks turns the stick axes by -45° about up, so Pipe(4) sits at (2.83, 0, 2.83) and
        // Pipe(-4) at (-2.83, 0, -2.83), four units either way from the plumber's start at the
        // origin.
        Pipes = new[] { Pipe(4, slider), Pipe(-4, slider) };

        Plumber = Player("Plumber", "PlumberPlayer", 0);
        var plumber = Plumber.AddComponent<PlumberControl>();
        plumber.movementSpeed = 2;
        plumber.audioSource = Plumber.AddComponent<AudioSource>();
        plumber.fixSprite = Child(Plumber, "Fix Sprite");
        // Six units up the sticks puts Madame at (-4.24, 0, 4.24).
        Madame = Player("Madame", "MadamePlayer", 6);
        Madame.AddComponent<MadameControl>().movementSpeed = 2;

        PlumberCamera.GetComponent<CameraControl>().Player = Plumber;
        // The camera is at (5, 7, -5) and looks along (-5, -7, 5), straight at the origin where
        // the plumber starts.
        PlumberCamera.transform.SetPositionAndRotation(new Vector3(5, 7, -5), Quaternion.LookRotation(new Vector3(-5, -7, 5)));
        Manager = new GameObject("Game Manager", typeof(Change));
        var manager = Manager.AddComponent<GameManager>();
        // The banner images go both into the manager and into the static fields, so Play reads
        // their active state from the same objects the manager was given.
        manager.WinnerText = WinnerText = new GameObject("WinnerText", typeof(Image)).GetComponent<Image>();
        manager.LoserText = LoserText = new GameObject("LoserText", typeof(Image)).GetComponent<Image>();
    }

    public static string Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first must be name=value; a word without '=' throws
        // IndexOutOfRangeException, and a repeated name throws from ToDictionary. Hold replaces
        // the whole set, so an axis not named on this line is released.
        Input.Hold(words.Skip(1).Select(w => w.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1])));
        // The time is rounded to 0.02 s frames: "4.1" runs 205 frames, and anything under 0.01 s
        // runs none.
        for (int frames = (int)Math.Round(float.Parse(words[0]) * 50); frames > 0; frames--)
        {
            Engine.Step(0.02f);
        }
        int scene = SceneManager.GetActiveScene().buildIndex;
        // Once the menu is loaded, the level's objects have been destroyed, so only the time is
        // reported.
        if (scene == 0)
        {
            return $"t={Time.time:0.00} scene=0 (the menu)";
        }
        var pipes = Pipes.Select((p, i) => $" pipe{i + 1}={p.completed:0.00} slider={SliderOf(i).value:0.00} water={p.Water.activeSelf}");
        // The winner image is checked first, so if both images are active the banner reads
        // "winner".
        string banner = WinnerText.gameObject.activeSelf ? "winner" : LoserText.gameObject.activeSelf ? "loser" : "none";
        return $"t={Time.time:0.00} plumber={Plumber.transform.position} madame={Madame.transform.position}"
            + $" camera={PlumberCamera.transform.position}{string.Concat(pipes)} banner={banner} scene={scene}";
    }

    /// <summary>
    /// Canvas child i is taken as the slider of Pipes[i]; if the canvas has fewer children, the
    /// index throws.
    /// </summary>
    public static Slider SliderOf(int pipe) => Canvas.transform.GetChild(pipe).GetComponent<Slider>();

    // A point along the plumber's stick axes from where he starts.
    static Vector3 OnSticks(float right, float up) => Quaternion.AngleAxis(-45f, Vector3.up) * new Vector3(right, 0, up);

    static RepairObject Pipe(float right, GameObject slider)
    {
        var pipe = new GameObject("Pipe", typeof(SphereCollider), typeof(AudioSource)) { tag = "Pipe" };
        // Fields are set before Awake.
        pipe.SetActive(false);
        pipe.GetComponent<SphereCollider>().radius = 1;
        pipe.GetComponent<SphereCollider>().isTrigger = true;
        pipe.GetComponent<AudioSource>().Play();
        Child(pipe, "ESC.FX.averia");
        pipe.transform.position = OnSticks(right, 0);
        var repair = pipe.AddComponent<RepairObject>();
        repair.repairAmount = 0.25f;
        repair.SliderUIPrefab = slider;
        pipe.SetActive(true);
        return repair;
    }

    static GameObject Player(string name, string tag, float up)
    {
        var player = new GameObject(name, typeof(SphereCollider), typeof(Rigidbody)) { tag = tag };
        // The Animator sits on a "Model" child, not on the player, so readers must search the
        // children to find it.
        Child(player, "Model").AddComponent<Animator>();
        player.transform.position = OnSticks(0, up);
        return player;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // SetParent keeps the world position. Each call here runs while its parent is still at the
        // origin, so every child ends up at local zero.
        child.transform.SetParent(parent.transform);
        return child;
    }
}
