// The start: plays the engine's part. Builds the scene the scripts look up, runs frames and reads
// keyboard and mouse commands from standard input until it ends.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Example.Load();
Example.Run(Console.In);

public static class Example
{
    public static void Load()
    {
        Host.AddScene("Night", BuildNight);
        Host.AddScene("Earth", BuildEarth);
        var bullet = new GameObject("MinigunBullet");
        bullet.AddComponent<Bullet>();
        bullet.SetActive(false);
        Host.AddAsset("Weapons/MinigunBullet", bullet);
        SceneManager.LoadScene("Night");
    }

    static void BuildNight()
    {
        var terrain = Make("Terrain", null, 0, -0.5f, 0);
        terrain.tag = "Ground";
        Box(terrain, 1000, 1, 1000);
        var mainCamera = Make("Main Camera", Make("SmoothFollow"), 0, 30, 0);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>().orthographicSize = 60;

        var player = Make("Player", null, 0, 1, 0);
        player.tag = "Player";
        Box(player, 1, 2, 1, player.AddComponent<CharacterController>());
        player.AddComponent<FixedJoint>();
        player.AddComponent<MovementScript>();
        var spotlight = Make("Spotlight", player);
        var light = spotlight.AddComponent<Light>();
        (light.spotAngle, light.intensity) = (60, 1);
        spotlight.AddComponent<Spotlight>();
        var gun = Make("Minigun", player);
        gun.AddComponent<AudioSource>();
        var minigun = gun.AddComponent<Minigun>();
        minigun.start = new AudioClip("MinigunStart", 0.5f);
        minigun.hold = new AudioClip("MinigunHold", 1);
        minigun.exit = new AudioClip("MinigunExit", 1);
        var mesh = Make("MinigunMesh", gun);
        Make("Rotating", mesh);
        Make("BulletOutPoint", mesh, 0, 0, 1);

        var flareManager = Make("FlareManager");
        flareManager.AddComponent<FlareManager>();
        Make("Flare", flareManager).AddComponent<FlareDrop>().gameObject.SetActive(false);

        var canvas = Make("Canvas");
        canvas.AddComponent<TooltipManager>();
        var toolTip = Make("ToolTip", canvas);
        Make("Image", toolTip).AddComponent<Image>();
        Make("Text", toolTip).AddComponent<Text>();
        Make("RitualSlider", canvas).AddComponent<Slider>().maxValue = 100;

        var grinder = Make("Grinder", null, 20, 1, 0);
        Box(grinder, 4, 4, 4).isTrigger = true;
        grinder.AddComponent<GrinderTrigger>();
        var cutscene = Make("GrinderCutscene", Make("GrinderSceneTerrain"));
        cutscene.AddComponent<GrinderCutscene>().BearSufferingSounds =
            new[] { new AudioClip("Scream1", 2), new AudioClip("Scream2", 2) };
        cutscene.AddComponent<Animator>().events = new[]
            { (0.5f, "StartSuffering"), (1f, "BloodEffects_Start"), (3f, "BloodEffects_Stop"), (4f, "DrarelioComment") };
        foreach (var name in new[] { "BearScream", "ShredderSound", "AfterShred" })
            Make(name, cutscene).AddComponent<AudioSource>().clip = new AudioClip(name, 2);
        foreach (var name in new[] { "Blood1", "Blood2" })
            Make(name, cutscene).AddComponent<ParticleSystem>().playOnAwake = false;

        var effects = Make("EffectPoolManager");
        effects.AddComponent<EffectPoolManager>();
        var blood = Make("CoolBloodFX", effects);
        blood.AddComponent<ParticleSystem>();
        blood.AddComponent<ParticleSystemAutoDisable>();
        blood.AddComponent<AudioSource>().clip = new AudioClip("BloodSplat", 1);

        var bearManager = Make("BearManager");
        bearManager.AddComponent<BearManager>();
        var bear = Make("CreepyBearWalk", bearManager);
        bear.AddComponent<BearAI>();
        bear.AddComponent<NavMeshAgent>().speed = 3.5f;
        bear.AddComponent<Animator>();
        Box(Make("EnemyHitbox", bear), 1, 2, 1);
        Make("Base HumanSpine4", bear).AddComponent<Rigidbody>();
        var head = Make("Base HumanHead", bear, 0, 0.8f, 0);
        Box(head, 0.5f, 0.5f, 0.5f);
        head.AddComponent<Rigidbody>();
        bear.SetActive(false);
    }

    static void BuildEarth()
    {
        var earth = Make("Earth");
        earth.AddComponent<EndGameScene>();
        Make("Fader", earth).AddComponent<Image>().color = new Color(0, 0, 0, 1);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = (parent?.transform.position ?? Vector3.zero) + new Vector3(x, y, z);
        return made;
    }

    static Collider Box(GameObject on, float x, float y, float z, Collider collider = null)
    {
        collider ??= on.AddComponent<Collider>();
        collider.size = new Vector3(x, y, z);
        return collider;
    }

    public static void Run(TextReader input)
    {
        for (var line = input.ReadLine(); line != null; line = input.ReadLine()) Do(line);
    }

    /// <summary>Carries out one command: wait S, hold KEY S, press KEY, mouse X Y, show NAME.</summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        KeyCode key = default;
        var done = words.Length switch
        {
            0 => true,
            2 when words[0] == "wait" && Number(words[1], out a) => Wait(a),
            3 when words[0] == "hold" && Key(words[1], out key) && Number(words[2], out a) => Hold(key, a),
            2 when words[0] == "press" && Key(words[1], out key) => Hold(key, Time.deltaTime) && Wait(Time.deltaTime),
            3 when words[0] == "mouse" && Number(words[1], out a) && Number(words[2], out b) => Mouse(a, b),
            > 1 when words[0] == "show" => Show(line.Trim().Substring(5).Trim()),
            _ => false
        };
        if (!done) Console.WriteLine("Not understood (wait S, hold KEY S, press KEY, mouse X Y, show NAME): " + line);
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0;

    static bool Key(string word, out KeyCode key)
    {
        key = default;
        return char.IsLetter(word[0]) && Enum.TryParse(word, true, out key);
    }

    static bool Wait(float seconds)
    {
        Host.Run(seconds);
        return true;
    }

    static bool Hold(KeyCode key, float seconds)
    {
        Host.SetKey(key, true);
        Host.Run(seconds);
        Host.SetKey(key, false);
        return true;
    }

    static bool Mouse(float x, float y)
    {
        Host.MoveMouse(x, y);
        return true;
    }

    /// <summary>Each object of that name: active or not, then each component's public fields and properties.</summary>
    static bool Show(string name)
    {
        var found = Host.Objects.Where(o => o.name == name).ToList();
        if (found.Count == 0) Console.WriteLine("No object named " + name);
        foreach (var o in found)
        {
            Console.WriteLine($"{o.name}: {(o.activeInHierarchy ? "active" : "inactive")}");
            foreach (var c in o.transform.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == o))
            {
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
                var fields = c.GetType().GetFields(flags).Select(f => (f.Name, f.GetValue(c)));
                var properties = c.GetType().GetProperties(flags)
                    .Where(p => p.DeclaringType != typeof(Component) && p.GetIndexParameters().Length == 0)
                    .Select(p => (p.Name, p.GetValue(c)));
                var members = fields.Concat(properties).Select(m => $"{m.Name}={Format(m.Item2)}");
                Console.WriteLine($"  {c.GetType().Name} {string.Join(", ", members)}");
            }
        }

        return true;
    }

    static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o.name,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => value.ToString()
    };
}
