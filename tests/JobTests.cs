/*
 * Drives the loaded example with Do commands and held keys, then checks the player, minigun, bear
 * and grinder jobs by reading object state. Each class inherits Scene, whose constructor reloads
 * the example with 0.02 s frames, seeded random numbers and cleared saved settings, so each test
 * starts alike. Host.SetKey keeps a key down across several Do calls until it is set false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerJobTests : Scene
{
    [Fact]
    public void WalksTowardTheMouseAndRunsFasterWithTheGunPutAway()
    {
        var player = Find("Player").transform;
        Do("mouse 600 300", "hold D 1");
        // One second along x reaches about 3.33, so walking covers about 3.33 units per second;
        // mouse 600 300 turns the player to yaw 90.
        Assert.InRange(player.position.x, 3.32f, 3.34f);
        Assert.InRange(player.eulerAngles.y, 89.9f, 90.1f);

        // With the gun put away by Mouse1, the same second along z must cover 1.66 times as far,
        // about 5.53.
        Do("press Mouse1", "hold W 1");
        Assert.InRange(player.position.z, 3.33f * 1.66f - 0.02f, 3.33f * 1.66f + 0.02f);
    }

    [Fact]
    public void FDropsPooledFlaresAtThePlayerTenAtMost()
    {
        Do("hold D 0.5", "press F");
        Assert.Equal(Find("Player").transform.position.x, Active("Flare(Clone)").Single().transform.position.x);

        // Eleven more presses make twelve flares requested, yet only ten stay active.
        for (var i = 0; i < 11; i++) Do("press F");
        Assert.Equal(10, Active("Flare(Clone)").Length);
    }

    [Fact]
    public void EGrabsAndReleasesADeadBearOnlyAndTheTipShowsOnceAcrossRuns()
    {
        var joint = Find("Player").GetComponent<FixedJoint>();
        // The bear is still alive, so E grabs nothing; bears start at 5 health, so 5 damage kills
        // it, and a frame later the tip shows.
        var bear = Bear(0, 1.5f, 0);
        Do("press E");
        Assert.Null(joint.connectedBody);

        bear.TakeDamage(5);
        Do("wait 0.02");
        Assert.True(Find("ToolTip").activeSelf);
        Assert.StartsWith("Drag the bear", Find("Text").GetComponent<Text>().text);

        // E joins the head rigidbody to the player's joint and marks the drag; the next E undoes
        // both.
        Do("press E");
        Assert.Same(bear.transform.DeepFindChild("Base HumanHead").GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Same(bear.gameObject, BearAI.DraggingBear);
        Assert.True(bear.GettingDragged);

        Do("press E");
        Assert.Null(joint.connectedBody);
        Assert.Null(BearAI.DraggingBear);
        Assert.False(bear.GettingDragged);

        Do("wait 6.1");
        Assert.False(Find("ToolTip").activeSelf);
        Do("wait 1");
        Assert.False(Find("ToolTip").activeSelf);

        // Reloading keeps PlayerPrefs, which only the Scene constructor clears, so the tip must
        // not return for a second dead bear.
        Example.Load();
        Do("wait 0.02");
        Bear(0, 1.5f, 0).TakeDamage(5);
        Do("wait 0.02");
        Assert.False(Find("ToolTip").activeSelf);
    }

    [Fact]
    public void SpaceWidensTheSpotlightUntilItFadesBack()
    {
        var light = Find("Spotlight").GetComponent<Light>();
        // One 0.02 s frame of Space widens the spot to 160 at intensity 3; three seconds later
        // both are back at 60 and 1.
        Do("hold Space 0.02");
        Assert.Equal(160, light.spotAngle);
        Assert.Equal(3, light.intensity);

        Do("wait 3");
        Assert.Equal(60, light.spotAngle);
        Assert.Equal(1, light.intensity);
    }
}

public class MinigunJobTests : Scene
{
    [Fact]
    public void SpinsUpFiresSpinsDownAndHidesAndHidingStopsTheFire()
    {
        var sound = Find("Minigun").GetComponent<AudioSource>();
        var rotating = Find("Rotating").transform;
        Do("mouse 400 500");
        Host.SetKey(KeyCode.Mouse0, true);
        Do("wait 0.1");
        // At 0.1 s the start clip plays and the barrel turns, with no bullet yet; by 0.6 s the
        // hold clip plays, and one more second adds 15 to 20 bullets.
        Assert.Equal("MinigunStart", sound.clip.name);
        Assert.NotEqual(0, rotating.localEulerAngles.y);
        Assert.Empty(Active("MinigunBullet(Clone)"));

        Do("wait 0.5");
        Assert.Equal("MinigunHold", sound.clip.name);
        Assert.NotEmpty(Active("MinigunBullet(Clone)"));
        var fired = Active("MinigunBullet(Clone)").Length;
        Do("wait 1");
        Assert.InRange(Active("MinigunBullet(Clone)").Length - fired, 15, 20);

        Host.SetKey(KeyCode.Mouse0, false);
        Do("wait 0.1");
        Assert.Equal("MinigunExit", sound.clip.name);
        Do("wait 1");
        // Two reads 0.1 s apart match, so a second after release the barrel has stopped.
        var angle = rotating.localEulerAngles.y;
        Do("wait 0.1");
        Assert.Equal(angle, rotating.localEulerAngles.y);

        Do("press Mouse1");
        Assert.False(Find("MinigunMesh").activeSelf);
        Do("press Mouse1");
        Assert.True(Find("MinigunMesh").activeSelf);

        Host.SetKey(KeyCode.Mouse0, true);
        // Hiding mid-fire must stop the stream: the exit clip plays and 2.1 s later every fired
        // bullet is retired.
        Do("wait 0.6", "press Mouse1", "wait 2.1");
        Host.SetKey(KeyCode.Mouse0, false);
        Assert.Equal("MinigunExit", sound.clip.name);
        Assert.Empty(Active("MinigunBullet(Clone)"));
    }

    [Fact]
    public void BulletsBleedAndKillABear()
    {
        var bear = Bear(0, 0, 8);
        Do("mouse 400 400");
        Host.SetKey(KeyCode.Mouse0, true);
        // Up to 100 frames, two seconds, of fire until the first hit takes health from 5 to 4.
        for (var i = 0; i < 100 && bear.Health == 5; i++) Do("wait 0.02");
        Assert.Equal(4, bear.Health);
        Assert.Contains(Active("CoolBloodFX"), fx => Vector3.Distance(fx.transform.position, bear.transform.position) <= 0.61f);

        Do("wait 1");
        Host.SetKey(KeyCode.Mouse0, false);
        Assert.True(bear.IsDead);
        Assert.False(bear.GetComponent<Animator>().enabled);
        Assert.False(bear.GetComponent<NavMeshAgent>().enabled);
        Assert.False(bear.transform.Find("EnemyHitbox").gameObject.activeSelf);
        // The killing hit knocks the spine along the player's forward, within one degree, at a
        // speed over 200.
        var knock = bear.transform.DeepFindChild("Base HumanSpine4").GetComponent<Rigidbody>().velocity;
        Assert.True(Vector3.Angle(knock, Find("Player").transform.forward) < 1 && Vector3.Distance(knock, Vector3.zero) > 200);
    }

    [Fact]
    public void ABulletSkipsNoBearAtALowFrameRateAndDealsOneDamageAtAHighOne()
    {
        // At 0.1 s frames each bullet jumps far per frame, yet the halted bear 8 units ahead must
        // still be hit.
        var standing = Bear(0, 0, 8);
        BearAI.Halt = true;
        Host.SetFrameTime(0.1f);
        Do("mouse 400 400", "hold Mouse0 1.5");
        Assert.True(standing.Health < 5);

        // The first bear is hidden so it takes no shots; at 0.005 s frames the loop allows two
        // seconds for the first hit, and one frame more must still leave health at 4.
        standing.gameObject.SetActive(false);
        Host.SetFrameTime(0.005f);
        var bear = Bear(1, 0, 8);
        Host.SetKey(KeyCode.Mouse0, true);
        for (var i = 0; i < 400 && bear.Health == 5; i++) Do("wait 0.005");
        Do("wait 0.02");
        Host.SetKey(KeyCode.Mouse0, false);
        Assert.Equal(4, bear.Health);
    }
}

public class BearJobTests : Scene
{
    [Fact]
    public void WavesPlacePooledBearsFortyToFiftyNineUnitsAway()
    {
        var pool = Find("BearManager").GetComponent<BearManager>().BearPool;
        Assert.DoesNotContain(Host.Objects, o => o.name == "CreepyBearWalk");
        var spawned = new GameObject[0];
        // Up to 200 frames, four seconds, for the first wave of one to five pooled bears 40 to 59
        // units away.
        for (var i = 0; i < 200 && spawned.Length == 0; i++)
        {
            Do("wait 0.02");
            spawned = Host.Objects.Where(o => o.name == "CreepyBearWalk(Clone)" && o.activeSelf).ToArray();
        }

        Assert.InRange(spawned.Length, 1, 5);
        foreach (var bear in spawned)
        {
            Assert.Contains(bear, pool);
            Assert.InRange(Vector3.Distance(bear.transform.position, Find("Player").transform.position), 40, 59);
        }
    }

    [Fact]
    public void ABearInTheLightRunsAheadAndOneOutsideChases()
    {
        Do("mouse 400 500");
        var ahead = Bear(0, 0, 20).GetComponent<NavMeshAgent>();
        var aside = Bear(1, 30, 0).GetComponent<NavMeshAgent>();
        Do("wait 0.1");
        // The bear 20 ahead in the light runs at 1.75 times the base 3.5 toward (0, 1, 100); the
        // bear 30 aside chases the player at 3.5 and has moved 0.3 to 1 unit.
        Assert.Equal(3.5f * 1.75f, ahead.speed);
        Assert.Equal(new Vector3(0, 1, 100).ToString(), ahead.destination.ToString());
        Assert.Equal(3.5f, aside.speed);
        Assert.Equal(Find("Player").transform.position.ToString(), aside.destination.ToString());
        Assert.InRange(aside.transform.position.x, 29, 29.7f);
    }

    [Fact]
    public void ADeadBearIsClearedSixtySecondsAfterDeathOrReleaseAndSpawnsAgainAlive()
    {
        var left = Bear(0, 10, 0);
        left.TakeDamage(5);
        var dragged = Bear(1, 1.5f, 0);
        dragged.TakeDamage(5);
        // The left bear's 60 s start at its death, the dragged one's at its release 30 s later, so
        // at 60.1 s only the left bear is cleared.
        Do("press E", "wait 30", "press E", "wait 29");
        Assert.True(left.gameObject.activeSelf);
        Do("wait 1.1");
        Assert.False(left.gameObject.activeSelf);
        Assert.True(dragged.gameObject.activeSelf);

        Do("wait 29");
        Assert.True(dragged.gameObject.activeSelf);
        Do("wait 1.1");
        Assert.False(dragged.gameObject.activeSelf);

        // Waking pool slot 0 again returns the left bear with 5 health and its animator, agent and
        // hitbox on.
        Bear(0, 10, 0);
        Do("wait 1");
        Assert.True(left.gameObject.activeSelf);
        Assert.Equal(5, left.Health);
        Assert.True(left.GetComponent<Animator>().enabled && left.GetComponent<NavMeshAgent>().enabled);
        Assert.True(left.transform.Find("EnemyHitbox").gameObject.activeSelf);
    }
}

public class GrinderJobTests : Scene
{
    static BearAI DragDeadBearIntoGrinder()
    {
        var bear = Bear(0, 1.5f, 0);
        bear.TakeDamage(5);
        // Faces yaw 90 and walks six seconds along x, dragging the dead bear.
        Do("press E", "mouse 600 300", "hold D 6");
        return bear;
    }

    [Fact]
    public void GrindingABearFillsTheMeterPlaysTheCutsceneAndResumes()
    {
        var slider = Find("RitualSlider").GetComponent<Slider>();
        var bear = DragDeadBearIntoGrinder();
        // Grinding halts bears, hides bear and player and adds 10 to 20 from one bear; by 7 s play
        // resumes.
        Assert.True(BearAI.Halt);
        Assert.False(bear.gameObject.activeSelf);
        Assert.False(Find("Player").activeSelf);
        Assert.InRange(slider.value, 10, 20);

        Do("wait 1");
        Assert.Contains(Find("BearScream").GetComponent<AudioSource>().clip.name, new[] { "Scream1", "Scream2" });
        Assert.True(Find("ShredderSound").GetComponent<AudioSource>().isPlaying);
        Assert.True(Find("Blood1").GetComponent<ParticleSystem>().IsAlive());

        Do("wait 3");
        Assert.True(Find("AfterShred").GetComponent<AudioSource>().isPlaying);
        Do("wait 3");
        Assert.False(Find("GrinderSceneTerrain").activeSelf);
        Assert.True(Find("Player").activeSelf);
        Assert.True(Find("SmoothFollow").activeSelf);
        Assert.False(BearAI.Halt);
    }

    [Fact]
    public void AFullMeterLoadsTheEarthSceneWhoseFaderClears()
    {
        // At 95, one more bear fills the meter, so only Earth and its Fader remain, and the fader
        // clears within a second.
        Find("RitualSlider").GetComponent<Slider>().value = 95;
        DragDeadBearIntoGrinder();
        Do("wait 8");
        var fader = Find("Fader").GetComponent<Image>();
        Assert.Equal(new[] { "Earth", "Fader" }, Host.Objects.Select(o => o.name));
        Do("wait 1");
        Assert.True(fader.color.a <= 0);
    }

    [Fact]
    public void EffectPoolPlacesScalesSoundsAndRetiresEffects()
    {
        var pool = Find("EffectPoolManager").GetComponent<EffectPoolManager>();
        pool.RequestEffectAtPosition("CoolBloodFX", new Vector3(5, 0, 5), 1, 2);
        var effect = Active("CoolBloodFX").Single();
        // The third argument lifts y by 1 and the fourth scales by 2.
        Assert.Equal("(5, 1, 5)", effect.transform.position.ToString());
        Assert.Equal("(2, 2, 2)", effect.transform.localScale.ToString());
        Assert.True(effect.GetComponent<AudioSource>().isPlaying);
        Do("wait 1.1");
        Assert.False(effect.activeSelf);

        // Fifty-two requests leave only 51 effects active.
        for (var i = 0; i < 52; i++) pool.RequestEffectAtPosition("CoolBloodFX", Vector3.zero);
        Assert.Equal(51, Active("CoolBloodFX").Length);
    }
}
