/*
 * Plays the tutorial from start to finish, alternating frame-stepping to the next checkpoint with
 * checks of the prompt text and with inputs. At prompts the game speed drops to 0 until the right
 * input arrives. A kick at the jump prompt or a tap beside the hook does not advance it.
 * Completion turns play_tutorial off and restores speed 10.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    static GameControll game => GameControll.instance;
    static string text => game.tutorial_text.text;

    static void Until(Host host, Func<bool> reached)
    {
        // Steps at most 1200 frames, stopping once the condition holds; the assert after makes a
        // timeout fail the test.
        for (int i = 0; i < 60 * 20 && !reached(); i++) host.Frame();
        Assert.True(reached());
    }

    [Fact]
    public void TheCourseIsPlayedThroughCheckpointByCheckpoint()
    {
        var host = new Host();
        host.Do("tutorial");
        Assert.Equal("RUN AS FAR AS YOU CAN GET", text);
        host.Do("jump");
        Until(host, () => game.check_point_nr == 1);
        Assert.Equal("PRESS THE JUMP BUTTON", text);
        host.Do("wait 0.5");
        Assert.Equal(0f, game.GetSpeed());
        host.Do("kick");
        Assert.Equal(BodyControll.MotionMode.Run, PlayerControll.instance.motion);
        host.Do("jump");
        Assert.Equal("NICE JUMP", text);
        Until(host, () => game.check_point_nr == 2);
        Assert.Equal("AGAIN THE JUMP BUTTON", text);
        host.Do("jump");
        Until(host, () => game.check_point_nr == 3);
        Assert.StartsWith("OHH THIS GAP IS TOO LARGE", text);
        host.Do("wait 0.5");
        Assert.False(PlayerControll.instance.isGrounded);
        Assert.Equal(0f, game.GetSpeed());
        // The pointer stands half a unit down and right of the hook point.
        Vector3 hook = Engine.FindAll<PointerControll>().Single().transform.position + new Vector3(-0.35f, 0.35f, 0);
        // A tap 2.5 units right of the hook must not attach the rope; only the tap on the hook
        // does.
        host.Do($"tap {hook.x + 2.5f} {hook.y}");
        Assert.False(PlayerControll.instance.isRope);
        host.Do($"tap {hook.x} {hook.y}");
        Assert.Equal("VERY NICE", text);
        Assert.True(PlayerControll.instance.isRope);
        Until(host, () => game.check_point_nr == 4);
        Assert.Equal("KILL THE ZOMBIE WITH A KICK", text);
        host.Do("kick");
        Assert.Equal("AWESOME KICK", text);
        Until(host, () => game.check_point_nr == 5);
        Assert.Equal(1, game.kills);
        Assert.Equal("CONGRATULATIONS! YOU ARE READY TO PLAY", text);
        Assert.False(game.play_tutorial);
        Assert.Equal(10f, game.GetSpeed());
    }
}
