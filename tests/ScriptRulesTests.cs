/*
 * Unit-tests bear death and the scene helpers on bare objects without loading the example;
 * parallel runs are turned off for the whole assembly, since the scene tests share static state
 * such as BearAI.Halt.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptRulesTests
{
    /// <summary>
    /// Counts BearDeath calls in place of the real death handling.
    /// </summary>
    class CountingBear : BaseBear
    {
        public int deaths;

        protected override void BearDeath() => deaths++;
    }

    [Fact]
    public void BearDiesOnEveryHitThatLeavesHealthAtOrBelowZero()
    {
        var bear = new GameObject("bear").AddComponent<CountingBear>();
        // Health 2 survives one hit; the second reaches 0 and kills, and a third hit of 3 leaves
        // -3 and calls BearDeath again.
        bear.Health = 2;

        bear.TakeDamage(1);
        Assert.False(bear.IsDead);
        Assert.Equal(0, bear.deaths);

        bear.TakeDamage(1);
        Assert.True(bear.IsDead);
        bear.TakeDamage(3);
        Assert.Equal(-3, bear.Health);
        Assert.Equal(2, bear.deaths);
    }

    [Fact]
    public void ChildSearchesAndDelayedActivation()
    {
        var root = new GameObject("root");
        var child = new GameObject("child");
        child.transform.parent = root.transform;
        var deep = new GameObject("deep");
        deep.transform.parent = child.transform;
        deep.SetActive(false);
        var behaviour = root.AddComponent<MonoBehaviour>();

        Assert.True(root.transform.HasChild("child"));
        Assert.False(root.transform.HasChild("deep"));
        Assert.Same(deep, behaviour.FindChild("deep"));
        Assert.Same(deep, root.transform.DeepFindChild("deep"));
        Assert.Null(behaviour.FindChild("none"));
        Assert.Null(root.transform.DeepFindChild("none"));

        // The first MoveNext yields the wait and leaves the object off; activation happens only
        // when the enumerator resumes.
        IEnumerator delayed = deep.SetActiveDelayed(true, 2);
        Assert.True(delayed.MoveNext());
        Assert.IsType<WaitForSeconds>(delayed.Current);
        Assert.False(deep.activeSelf);
        Assert.False(delayed.MoveNext());
        Assert.True(deep.activeSelf);
    }
}
