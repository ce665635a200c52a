/*
 * Tests for the rope: a tap above and ahead of the airborne runner hooks a rope, and taps below,
 * behind or through a block do not. A block crossing the line drops the runner, and kicks made on
 * the rope count as rope kills. InTheAir gives a seeded run 0.2 s into a jump, and Tap sends a
 * "tap x y" command at a world point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RopeTests
{
    static PlayerControll player => PlayerControll.instance;
    /// <summary>
    /// Hand point, 0.65 up and 0.65 ahead of the runner's position; taps are placed relative to it.
    /// </summary>
    static Vector3 hand => player.transform.position + new Vector3(0.65f, 0.65f, 0);

    /// <summary>A run whose runner has jumped from the start block and is rising.</summary>
    static Host InTheAir()
    {
        Random.InitState(1);
        var host = new Host();
        host.Do("play");
        host.Do("wait 0.5");
        host.Do("jump");
        host.Do("wait 0.2");
        return host;
    }

    static void Tap(Host host, Vector3 at) => host.Do($"tap {at.x} {at.y}");

    [Fact]
    public void ATapAboveAndAheadHooksAndTheRunnerSwingsASymmetricArc()
    {
        var host = InTheAir();
        Vector3 start = hand, hook = start + new Vector3(5, 5, 0);
        Tap(host, hook);
        Assert.True(player.isRope);
        Assert.Equal(BodyControll.MotionMode.Rope, player.motion);
        host.Do("wait 0.2");
        // A BrockenWallControll object appears at the hook's x.
        Assert.Equal(hook.x, Engine.FindAll<BrockenWallControll>().Single().transform.position.x, 2);
        while (player.isRope) host.Frame();
        // The start mirrored about the hook and scaled by 0.9. With the tap at start + (5, 5),
        // this gives hook + (4.5, -4.5).
        Vector3 release = hook + new Vector3(start.x - hook.x, hook.y - start.y, 0) * -0.9f;
        Assert.Equal(release.x + 10f / 60f, hand.x, 1);
        Assert.Equal(release.y, hand.y, 1);
        Assert.Equal(BodyControll.MotionMode.Fall, player.motion);
    }

    [Fact]
    public void NoRopeBelowBehindOrThroughABlock()
    {
        var host = InTheAir();
        // Three taps that must not hook: one below and ahead, one behind and above, and one beyond
        // a 2 by 2 block placed at cell (20, 13).
        Tap(host, hand + new Vector3(3, -2.5f, 0));
        Tap(host, hand + new Vector3(-3, 5, 0));
        Transform block = BlockCreator.instance.CreateBlockArea(20, 13, 2, 2, 0);
        Tap(host, block.position + new Vector3(2, 2, 0));
        Assert.False(player.isRope);
        Assert.Empty(Engine.FindAll<BrockenWallControll>());
    }

    [Fact]
    public void ARopeThatTouchesABlockDropsTheRunner()
    {
        var host = InTheAir();
        Tap(host, hand + new Vector3(4, 6, 0));
        Assert.True(player.isRope);
        // A block around the line's point 2 ahead of the hand; grid cell (0, 0) is at (-17.28, -9.5).
        Vector3 on_line = hand + new Vector3(2, 3, 0);
        // The cast truncates toward zero. For example, a point at (-12.3, 1.2) gives the cell (4,
        // 10).
        BlockCreator.instance.CreateBlockArea((int)(on_line.x + 17.28f), (int)(on_line.y + 9.5f), 1, 1, 0);
        host.Do("wait 0.1");
        Assert.False(player.isRope);
        Assert.False(RopeControll.instance.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void KillsOnTheRopeCountAsRopeKicks()
    {
        var host = InTheAir();
        Tap(host, hand + new Vector3(5, 5, 0));
        host.Do("kick");
        Assert.Equal(BodyControll.MotionMode.RopeKick, player.motion);
        for (int i = 0; i < 2; i++)
            player.MeetZombie(Object.Instantiate(BlockCreator.instance.zombie_prefab).transform);
        host.Frame();
        // Two zombies met during one rope kick count as one rope kill. They add 100 + 150 = 250,
        // shown as "ROPE KICK" and "+100".
        Assert.Equal(1, GameControll.instance.rope_kills);
        Assert.Equal(100 + 150, GameControll.instance.score_addition);
        Assert.Equal(new[] { "ROPE KICK", "+100" }, Engine.FindAll<GameTextControll>().Select(t => t.GetComponent<Text>().text));
    }
}
