/*
 * Each test loads a scene from Program.scenes, advances PlayerLoop by whole 0.02-second frames
 * with Run, and checks objects found by name. Load resets the held keys and parks the cursor at
 * (100, 100), where the camera's ray meets no collider. It then returns the player's gun, which is
 * null in the loading screen. Frame counts here stand for times: 50 frames make one second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, as the engine's state is static.
public class JobTests
{
    static GameObject Get(string name) => PlayerLoop.objects.Find(o => o.name == name);

    static T Get<T>(string name) => Get(name).GetComponent<T>();

    static player_gun Load(int scene = 1)
    {
        PlayerLoop.scenes = Program.scenes;
        Input.held.Clear();
        Input.mousePosition = new Vector3(100, 100, 0);
        PlayerLoop.Load(scene);
        return Get("player")?.GetComponent<player_gun>();
    }

    /// <summary>
    /// The button state holds for every frame of the call. A press counts as new only on the first
    /// frame after a frame that ended with the button released.
    /// </summary>
    static void Run(int frames, bool mouse = false)
    {
        Input.mouseHeld = mouse;
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Step();
        }
    }

    [Fact]
    public void ArrowsMoveThePlayerAndOppositesCancel()
    {
        var player = Load().transform;
        Input.held = new() { KeyCode.RightArrow, KeyCode.UpArrow };
        Run(2);
        Input.held.UnionWith(new[] { KeyCode.LeftArrow, KeyCode.DownArrow });
        Run(1);
        // Three frames run, the last with all four arrows held. The expected (0.4, 0.0, 0.4) is
        // how the test checks that opposite arrows cancel.
        Assert.Equal("(0.4, 0.0, 0.4)", player.position.ToString());
    }

    [Fact]
    public void PickupSpinsAndOnlyThePlayerTakesIt()
    {
        Load();
        Run(1, true);
        // Fifty frames make one second, so rot_speed 90 gives the expected 90 degrees.
        Run(49);
        Assert.Equal(90f, Get("pickup").transform.rotation.eulerAngles.y, 3);
        Input.held.Add(KeyCode.UpArrow);
        // The pickup sits at z = 3 and both spheres have radius 0.5. Contact therefore starts once
        // the player is within 1 unit, at z of 2 or more.
        Run(12);
        Assert.True(Get("talkie").active);
        Assert.Null(Get("pickup"));
    }

    [Fact]
    public void BeeperPicksItsClipByTheTowersDistance()
    {
        var audio = Load().GetComponent<AudioSource>();
        Run(2);
        Assert.False(audio.isPlaying);
        Get("talkie").SetActive(true);
        foreach (var (z, clip) in new[] { (20, "close"), (50, "mid"), (150, "far"), (250, "far") })
        {
            Get("tower").transform.position = new Vector3(0, 0, z);
            Run(1);
            Assert.Equal(clip + " beep", audio.clip.name);
        }
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void LoadingScreenRisesThenShowsTheLevel()
    {
        Load(0);
        Run(5);
        Assert.Equal("0.44 44.4", $"{Get<Image>("bar").fillAmount:0.00} {Get<Text>("percent").text[..4]}");
        Run(5);
        Assert.NotNull(Get("player"));
        Assert.Null(Get("bar"));
    }

    [Fact]
    public void CursorAimsOnlyAtWhatItHitsWithinRange()
    {
        var gun = Load();
        string Aim() => $"{gun.focus.position} {gun.transform.rotation.eulerAngles.y}";
        gun.focus_range = 10;
        Input.mousePosition = new Vector3(5, 5, 0);
        // The ray enters the target 19 units down (see Program.Level), beyond a range of 10, so
        // the focus stays at the origin.
        Run(1);
        Assert.Equal("(0.0, 0.0, 0.0) 0", Aim());
        gun.focus_range = 30;
        Run(1);
        // Nothing lies under (-5, 5), so the focus keeps the last hit. Yaw 45 is the direction of
        // (5, 1, 5) seen from the player at the origin.
        Input.mousePosition = new Vector3(-5, 5, 0);
        Run(1);
        Assert.Equal("(5.0, 1.0, 5.0) 45", Aim());
    }

    [Fact]
    public void FiringSpendsRoundsAtTheFireRate()
    {
        var gun = Load();
        Run(1, true);
        var bullet = PlayerLoop.objects[^1].GetComponent<Rigidbody>();
        Assert.Equal(20f, bullet.velocity.z);
        Assert.InRange(bullet.velocity.x, -1, 0);
        Run(9, true);
        Assert.Equal(8, gun.current_ammo);
        Assert.Equal(Color.white, gun.current_ammo_text.color);
        gun.IS_shotgun = true;
        gun.current_ammo = 9;
        Run(4, true);
        Assert.Equal(6, gun.current_ammo);
        Assert.Equal(5, PlayerLoop.objects.FindAll(o => o.tag == "Bullet").Count);
        Assert.Equal(Color.red, gun.current_ammo_text.color);
    }

    [Fact]
    public void ReloadWaitsThenEmptyClicks()
    {
        var gun = Load();
        var audio = gun.GetComponent<AudioSource>();
        Run(1);
        Assert.Equal("10", gun.total_ammo_text.text);
        gun.total_ammo = 4;
        gun.current_ammo = 0;
        Run(51, true);
        Assert.Equal(4, gun.current_ammo);
        Run(1, true);
        Assert.Equal(3, gun.current_ammo);
        gun.current_ammo = 0;
        Run(1);
        Run(1, true);
        Assert.Equal("-- -- empty click True", $"{gun.current_ammo_text.text} {gun.total_ammo_text.text} {audio.clip.name} {audio.isPlaying}");
    }

    [Fact]
    public void RadiationDrainsTheGaugeOnlyNearTheZone()
    {
        var player = Load().transform;
        var gauge = Get<Image>("gauge");
        Run(5);
        Assert.Equal(1f, gauge.fillAmount);
        // At x = -6 the player is 4 units from the zone, inside infection_st_dist 5. At the origin
        // it was 10 away, and the gauge stayed full.
        player.position = new Vector3(-6, 0, 0);
        Run(10);
        Assert.Equal(0.9f, gauge.fillAmount, 4);
        Run(100);
        Assert.Equal(0f, gauge.fillAmount);
    }

    [Fact]
    public void GrenadeExplodesAfterItsTimer()
    {
        Load();
        var crate = Get<Rigidbody>("crate");
        // No gravity: the grenade still rises, so the crate waits at its height.
        crate.transform.position = new Vector3(2, 4, 4);
        // A timer of 2 is 100 frames: there is no push through frame 100, then the blast comes on
        // the next frame.
        Run(100);
        Assert.Equal(0f, crate.velocity.x);
        Run(1);
        Assert.True(crate.velocity.x > 0 && crate.velocity.y > 0);
        Assert.Equal(default, Get<Rigidbody>("far crate").velocity);
        // The grenade object outlives the blast by 50 more frames, one second.
        Run(49);
        Assert.NotNull(Get("grenade"));
        Run(1);
        Assert.Null(Get("grenade"));
    }

    [Fact]
    public void ClockCountsMinutesAndSeconds()
    {
        Load();
        // 6276 frames of 0.02 s make 125.52 s, or two minutes and five seconds.
        Run(6276);
        Assert.Equal("02.05.50", Get<Text>("time").text);
    }
}
