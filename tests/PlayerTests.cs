/*
 * Tests for the runner and the zombies: jumping, kicking, kills and the texts they raise, zombie
 * patrols, and the pose tables behind each motion. Play builds a seeded run half a second in, and
 * Zombie places a copy of the scene's zombie prefab on the start block. Some tests call MeetZombie
 * directly to trigger hits without waiting for contact.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static PlayerControll player => PlayerControll.instance;

    static Host Play()
    {
        Random.InitState(1);
        var host = new Host();
        host.Do("play");
        host.Do("wait 0.5");
        return host;
    }

    /// <summary>A zombie from the scene's prefab, standing on the start block at x.</summary>
    static ZombieControll Zombie(float x)
    {
        // min_x and max_x bound the zombie's patrol to the start block's span.
        var zombie = Object.Instantiate(BlockCreator.instance.zombie_prefab).GetComponent<ZombieControll>();
        zombie.transform.position = new Vector3(x, 0.7f, 0);
        zombie.min_x = -17f;
        zombie.max_x = 16.7f;
        return zombie;
    }

    [Fact]
    public void JumpLiftsTheGroundedRunnerOnce()
    {
        Random.InitState(1);
        var host = new Host();
        // Jump and kick are given before play and must have no effect, so the runner is still in
        // the run motion afterwards.
        host.Do("jump");
        host.Do("kick");
        host.Do("play");
        host.Do("wait 0.5");
        Assert.Equal(BodyControll.MotionMode.Run, player.motion);
        float ground = player.transform.position.y, top = ground;
        host.Do("jump");
        for (int i = 0; i < 20; i++) host.Frame();
        // The second jump comes 20 frames after the first, while the runner is in the air. The
        // peak rise of 3.2 to 3.45 shows that it did not lift the runner again.
        host.Do("jump");
        for (int i = 0; i < 50; i++) { host.Frame(); top = System.Math.Max(top, player.transform.position.y); }
        Assert.InRange(top - ground, 3.2f, 3.45f);
        Assert.True(player.isGrounded);
        Assert.Equal(ground, player.transform.position.y, 1);
    }

    [Fact]
    public void KickKillsAMetZombieAndAMetZombieWithoutAKickEndsTheRun()
    {
        var host = Play();
        var zombie = Zombie(player.transform.position.x + 6);
        while (zombie.transform.position.x - player.transform.position.x > 1.5f) host.Frame();
        Assert.Equal(BodyControll.MoveDirection.Left, zombie.GetComponent<BodyControll>().move_dir);
        host.Do("kick");
        Assert.Equal(BodyControll.MotionMode.Kick, player.motion);
        host.Do("wait 0.2");
        // A destroyed object compares equal to null, so this checks that the kick destroyed the
        // zombie.
        Assert.True(zombie == null);
        Assert.Equal(1, GameControll.instance.kills);
        Assert.Equal(50, GameControll.instance.score_addition);
        var text = Engine.FindAll<GameTextControll>().Single();
        Assert.Equal("+50", text.GetComponent<Text>().text);
        float y = text.transform.position.y;
        host.Do("wait 0.3");
        Assert.True(text.transform.position.y > y);
        Assert.True(text.GetComponent<Text>().color.a < 0.8f);
        host.Do("wait 1");
        // About 1.5 s after the kill, the floating "+50" text has been removed.
        Assert.Empty(Engine.FindAll<GameTextControll>());

        // A zombie 4 ahead with no kick ends the run within 0.5 s. The zombie itself is not
        // destroyed.
        zombie = Zombie(player.transform.position.x + 4);
        host.Do("wait 0.5");
        Assert.False(GameControll.game_started);
        Assert.True(GameControll.instance.died);
        Assert.True(zombie);
    }

    [Fact]
    public void ZombiesPatrolTheirBlockAndFallWhenMetAtASide()
    {
        var host = Play();
        var patrol = Zombie(-16.9f);
        // This zombie starts just inside its min_x of -17, heading left. It must turn right and
        // stay inside.
        patrol.GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Left;
        // Both of these zombies drop below a height of 0.5 within 0.2 s, and both are destroyed
        // within a further 2 s.
        ZombieControll left = Zombie(12), right = Zombie(12.9f);
        host.Do("wait 0.2");
        Assert.Equal(BodyControll.MoveDirection.Right, patrol.GetComponent<BodyControll>().move_dir);
        Assert.True(patrol.transform.position.x > -17f);
        Assert.True(left.transform.position.y < 0.5f && right.transform.position.y < 0.5f);
        host.Do("wait 2");
        Assert.True(left == null && right == null);
    }

    [Theory]
    [InlineData(1, "+50", 0)]
    [InlineData(2, "DOUBLE KILL", 1)]
    [InlineData(3, "TRIPLE KILL", 1)]
    [InlineData(4, "QUADRUPLE KILL", 1)]
    [InlineData(5, null, 0)]
    public void KillsInOneKickGiveTheirTextWhenTheKickEnds(int count, string text, int multi_kills)
    {
        var host = Play();
        host.Do("kick");
        // The zombies are placed at x 30, away from the runner, and are met directly during one
        // kick.
        for (int i = 0; i < count; i++) player.MeetZombie(Zombie(30).transform);
        host.Do("wait 0.35");
        Assert.Equal(count, GameControll.instance.kills);
        Assert.Equal(multi_kills, GameControll.instance.multi_kills);
        // The first kill gives 50 and each further kill gives 100. For example, 3 kills give 50 +
        // 200 = 250.
        Assert.Equal(50 + 100 * (count - 1), GameControll.instance.score_addition);
        var texts = Engine.FindAll<GameTextControll>().Select(t => t.GetComponent<Text>().text).ToList();
        // The "+50" text always appears. The multi-kill text is added when there is one: with
        // count 1 the pair is {"+50", "+50"} and Distinct leaves one entry, and with count 5 the
        // null is filtered out.
        Assert.Equal(new[] { "+50", text }.Where(t => t != null).Distinct(), texts);
    }

    [Fact]
    public void FiguresTakeTheirPosesByMotionAndDirection()
    {
        var host = Play();
        var runner = player.GetComponent<BodyControll>();
        Assert.Equal(BodyControll.MotionMode.Run, runner.last_motion);
        Assert.InRange(runner.body_angle, -7.5f, 0f);
        // The leg transform's z angle matches the body's stored angle, so the pose is applied to
        // the figure's parts.
        Assert.Equal(runner.upper_leg_right_angle, runner.upper_leg_right.eulerAngles.z);
        var zombie = Zombie(12).GetComponent<BodyControll>();
        host.Frame();
        Assert.Equal(BodyControll.MotionMode.ZombieRun, zombie.last_motion);
        // A zombie heading right leans at -10 degrees, and once it is turned left it leans at +10.
        Assert.Equal(-10f, zombie.body_angle);
        zombie.move_dir = BodyControll.MoveDirection.Left;
        host.Frame();
        Assert.Equal(10f, zombie.body_angle);

        // The menu figure runs at speed 7 from the first frame: 3 * 7 / 60 frames of the table a frame.
        host = new Host();
        host.Do("wait 1");
        var menu = PlayerMenuControll.instance.GetComponent<BodyControll>();
        Assert.Equal(PlayerAnimation.GetUpperArmRightAngle("Run", 60 * 0.35f), menu.upper_arm_right_angle, 1);
    }

    [Fact]
    public void KeyframesWrapBlendIntoTheFirstAndMirrorToTheLeft()
    {
        PlayerAnimation.Initialize();
        PlayerAnimation.move_dir = BodyControll.MoveDirection.Right;
        // Frame 25.3 lies past the last keyframe, so the value wraps and blends into the first
        // keyframe, giving -4.5. Frame 11.5 gives 20.
        Assert.Equal(-4.5f, PlayerAnimation.GetUpperArmRightAngle("Run", 25.3f), 3);
        Assert.Equal(20f, PlayerAnimation.GetUpperArmRightAngle("Run", 11.5f), 3);
        Assert.Equal(0f, PlayerAnimation.GetBodyAngle("Dance", 1f));
        PlayerAnimation.move_dir = BodyControll.MoveDirection.Left;
        // The same frame facing left gives the mirrored angle, -20 instead of 20.
        Assert.Equal(-20f, PlayerAnimation.GetUpperArmRightAngle("Run", 11.5f), 3);
    }
}
