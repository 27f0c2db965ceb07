// The host's part: the build's two scenes, then a frame for each input line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Index 0 is the loading screen and index 1 the level, the indices that PlayerLoop.Load and
    /// the tests pass. Each entry only creates objects, because Load has already emptied the
    /// previous scene.
    /// </summary>
    public static readonly Action[] scenes = { LoadingScreen, Level };

    /// <summary>
    /// Each input line is one frame. The held keys are replaced, so any key not named on the line
    /// counts as released. The cursor keeps its last position unless the line gives an x,y pair.
    /// For example, "UpArrow Mouse 5,5" holds UpArrow and the left button and puts the cursor at
    /// (5, 5).
    /// </summary>
    public static void Main()
    {
        PlayerLoop.scenes = scenes;
        PlayerLoop.Load(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Any word ending in Arrow must name a KeyCode member, or Enum.Parse throws.
            Input.held = words.Where(w => w.EndsWith("Arrow")).Select(Enum.Parse<KeyCode>).ToHashSet();
            Input.mouseHeld = words.Contains("Mouse");
            // When a line has several x,y words, the last one wins.
            foreach (var xy in words.Where(w => w.Contains(',')).Select(w => w.Split(',')))
            {
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            }
            PlayerLoop.Step();
            Console.WriteLine(string.Join(" | ", PlayerLoop.objects.Where(o => o.active).Select(Show)));
        }
    }

    /// <summary>
    /// GetComponent gives null when there is no Graphic, so such objects fall to the last arm and
    /// print their position and yaw, e.g. "player (0.0, 0.0, 0.0) 0".
    /// </summary>
    static string Show(GameObject o) => o.GetComponent<Graphic>() switch
    {
        Text text => $"{o.name}: {text.text}",
        Image image => $"{o.name}: {image.fillAmount:0.00}",
        _ => $"{o.name} {o.transform.position} {o.transform.rotation.eulerAngles.y:0}"
    };

    /// <summary>
    /// Objects sit on the ground plane y = 0. The top-down camera maps screen x to world x and
    /// screen y to world z.
    /// </summary>
    static GameObject Place(string name, float x, float z)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, 0, z);
        return o;
    }

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };

    static void LoadingScreen()
    {
        var loader = new GameObject("loader").AddComponent<SCENE_LOADER>();
        loader.LoadBar = new GameObject("bar").AddComponent<Image>();
        loader.number_txt = Label("percent");
        loader.loading_text = Label("loading");
        loader.loading_text.text = "Loading";
        loader.num = 1;
    }

    static void Level()
    {
        // The MainCamera tag lets Camera.main find it. Rays start 20 units above the point under
        // the cursor.
        new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 20, 0);
        var player = new GameObject("player") { tag = "Player" };
        player.AddComponent<Collider>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Mouvement>();
        var beeper = player.AddComponent<ProximityBeeper>();
        var gun = player.AddComponent<player_gun>();
        gun.f_rate = 0.1f;
        gun.reloading_time = 1;
        gun.accuracy = 1;
        gun.max_magazine_ammo = 10;
        gun.total_ammo = 20;
        gun.bullet_force = 20;
        gun.focus_range = 30;
        gun.flash = player.AddComponent<ParticleSystem>();
        // The template stays inactive, so the loop neither steps nor collides it. Copies made by
        // Instantiate start active.
        var bullet = new GameObject("bullet");
        bullet.AddComponent<Collider>().radius = 0.1f;
        gun.bullet = bullet.AddComponent<Rigidbody>();
        bullet.SetActive(false);
        gun.no_ammo_sound = Clip("empty click");
        gun.current_ammo_text = Label("ammo");
        gun.total_ammo_text = Label("spare");
        gun.focus = new GameObject("crosshair").transform;

        var talkie = new GameObject("talkie").AddComponent<Image>();
        talkie.gameObject.SetActive(false);
        var pickup = Place("pickup", 0, 3).AddComponent<pick_ups>();
        pickup.gameObject.AddComponent<Collider>();
        pickup.rot_speed = 90;
        pickup.related_img = talkie;
        beeper.talkie_img = talkie.gameObject;
        beeper.tower = Place("tower", 0, 120);
        beeper.FarClip = Clip("far beep");
        beeper.mid = Clip("mid beep");
        beeper.close = Clip("close beep");

        // A cursor at (5, 5) sends a ray from (5, 20, 5) straight down. It enters this radius-1
        // sphere after 19 units, at (5, 1, 5).
        Place("target", 5, 5).AddComponent<Collider>().radius = 1;
        var zone = Place("zone", -10, 0).AddComponent<radiation>();
        zone.infection_st_dist = 5;
        zone.player = player.transform;
        zone.hud_fill_img = new GameObject("gauge").AddComponent<Image>();
        new GameObject("clock").AddComponent<time_manger>().time_text = Label("time");

        var grenade = new GameObject("grenade").AddComponent<throw_grenade>();
        grenade.gameObject.AddComponent<Rigidbody>();
        grenade.throw_force = 100;
        grenade.timer = 2;
        grenade.expl_radius = 5;
        grenade.expl_force = 500;
        // The far crate lies 40 units out, beyond the blast radius of 5, which the grenade test
        // relies on.
        foreach (var crate in new[] { Place("crate", 2, 4), Place("far crate", 0, 40) })
        {
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<Collider>();
        }
    }
}
