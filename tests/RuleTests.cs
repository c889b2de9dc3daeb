/*
 * Checks rules that guard against wrong outcomes: the grinder ignores a player with no bear, waves
 * stop while halted and stay on the terrain, and bullets retire by range.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Scene
{
    [Fact]
    public void TheGrinderLetsThePlayerPassWithoutABear()
    {
        // Walking six seconds into the grinder with no bear changes nothing.
        Do("mouse 600 300", "hold D 6");
        Assert.True(Find("Player").activeSelf);
        Assert.False(BearAI.Halt);
        Assert.Equal(0, Find("RitualSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void NoWavesWhileHaltedAndNoBearOffTheTerrain()
    {
        BearAI.Halt = true;
        Do("wait 4");
        Assert.DoesNotContain(Host.Objects, o => o.name == "CreepyBearWalk(Clone)" && o.activeSelf);

        BearAI.Halt = false;
        Do("mouse 0 300");
        // With the player at x 495, up to 6000 frames, 120 s, gather three or more bears, and none
        // may stand beyond x 500.
        Find("Player").transform.position = new Vector3(495, 1, 0);
        var bears = Find("BearManager").GetComponent<BearManager>().BearPool;
        for (var i = 0; i < 6000 && bears.Count(b => b.activeSelf) < 3; i++) Do("wait 0.02");
        Assert.InRange(bears.Count(b => b.activeSelf), 3, 50);
        Assert.All(bears.Where(b => b.activeSelf), b => Assert.True(b.transform.position.x <= 500));
    }

    [Fact]
    public void BulletsReturnToThePoolBeyondTwoHundredUnits()
    {
        Do("mouse 400 500", "hold Mouse0 0.6");
        Assert.NotEmpty(Active("MinigunBullet(Clone)"));
        Do("wait 2.1");
        Assert.Empty(Active("MinigunBullet(Clone)"));
    }
}
