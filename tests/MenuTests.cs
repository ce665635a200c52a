/*
 * Tests for the menu's parts: how a run ends, the menu's intro animations and the ad's fade and
 * link. Each test builds a scene through Host and drives it with text commands such as "play",
 * "wait", "open" and "close", or one frame at a time with Frame. It then checks the static
 * instances the scene sets up.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static PlayerControll player => PlayerControll.instance;
    /// <summary>
    /// Viewport x of the menu figure, where 0 is the left edge and 1 the right edge, so -0.9 lies
    /// well off the left of the screen.
    /// </summary>
    static float FigureX => Camera.main.WorldToViewportPoint(PlayerMenuControll.instance.transform.position).x;

    [Fact]
    public void ARunEndsAtAWallWithTheStatsAndTheAd()
    {
        // A fixed seed makes every run build the same random content, so the frame counts below
        // repeat.
        Random.InitState(1);
        var host = new Host();
        host.Do("play");
        BlockCreator.instance.CreateBlockArea(15, 0, 2, 15, 0);
        // Runs at most 120 frames until the runner starts falling, so the test cannot hang if it
        // never falls.
        for (int i = 0; i < 120 && !player.in_falling; i++) host.Frame();
        // These are recorded when the fall starts. They are compared after the run ends, which
        // checks that neither the runner nor the camera moved on in x during the fall.
        float x = player.transform.position.x, camera_x = Camera.main.transform.position.x;
        var body = player.GetComponent<BodyControll>();
        for (int i = 0; i < 180 && GameControll.game_started; i++) host.Frame();
        Assert.True(GameControll.instance.died);
        Assert.Equal(x, player.transform.position.x);
        Assert.Equal(camera_x, Camera.main.transform.position.x);
        Assert.Equal(BodyControll.MotionMode.Fall, player.motion);
        // The pose is taken after death. A "play" and a second of waiting must leave it as it was,
        // and must not start a new run.
        float pose = body.upper_leg_right_angle;
        host.Do("play");
        host.Do("wait 1");
        Assert.False(GameControll.game_started);
        Assert.Equal(pose, body.upper_leg_right_angle);
        // The stats line shows two spaces between fields, and its counts are zero because nothing
        // was killed.
        Assert.Equal($"SCORE {GameControll.score}  KILLS 0  MULTI KILLS 0  ROPE KILLS 0", MenuControll.instance.stats_text.text);
        Assert.True(MenuControll.instance.stats_text.gameObject.activeSelf);
        Assert.True(AdvertismentControll.instance.isShowing);
        Assert.Equal(1f, MenuControll.instance.alpha_current_state);
        Assert.Equal(-0.9f, FigureX, 3);
    }

    [Fact]
    public void TheMenuShowsItsRunningFigureCloudsAndTitleUntilPlay()
    {
        var host = new Host();
        // Before any input, the menu figure stands a tenth of the viewport in from the left.
        Assert.Equal(0.1f, FigureX, 3);
        var body = PlayerMenuControll.instance.GetComponent<BodyControll>();
        float pose = body.upper_leg_right_angle;
        var cloud = MenuControll.instance.clouds[0].GetComponent<RectTransform>();
        var title = Engine.FindAll<UITransformAnimation>().Single();
        host.Do("wait 2.1");
        Assert.NotEqual(pose, body.upper_leg_right_angle);
        // The cloud moves right at 40 units a second from -800. At about 2.1 s this gives -800 +
        // 84 = -716, checked to one decimal.
        Assert.Equal(-800 + 40 * host.time, cloud.anchoredPosition3D.x, 1);
        Assert.True(title.GetComponent<RectTransform>().anchoredPosition3D.y > 350);
        host.Do("wait 1");
        // The title starts above 350 and has settled at exactly 350 about three seconds in.
        Assert.Equal(350, title.GetComponent<RectTransform>().anchoredPosition3D.y);
        host.Do("wait 58");
        // After 61.1 s of steady motion the cloud would be far to the right, so finding it near
        // -800 means it has gone back to its start.
        Assert.InRange(cloud.anchoredPosition3D.x, -800, -750);

        host.Do("play");
        host.Do("wait 0.2");
        // 0.2 s after play, the menu alpha has dropped from 1 to somewhere between 0.6 and 0.75.
        Assert.InRange(MenuControll.instance.alpha_current_state, 0.6f, 0.75f);
        Assert.InRange(FigureX, -0.8f, -0.3f);
        host.Do("wait 0.5");
        Assert.Equal(-0.9f, FigureX, 1);
        // No frame passes between SetAlpha and the check, so the figure's place is set at once
        // from the alpha given.
        PlayerMenuControll.instance.SetAlpha(0.75f);
        Assert.Equal(-0.4f, FigureX, 3);
        Assert.True(GameControll.game_started);
        Assert.False(MenuControll.instance.stats_text.gameObject.activeSelf);
    }

    [Fact]
    public void TheAdFadesInOpensItsAddressAndFadesOut()
    {
        var host = new Host();
        // An "open" before any ad has shown leaves the picture hidden.
        host.Do("open");
        var picture = AdvertismentControll.instance.transform.GetChild(0);
        Assert.False(picture.gameObject.activeSelf);
        host.Do("play");
        // Ends the run directly, which brings up the ad without waiting for a fall.
        GameControll.instance.Die();
        host.Do("wait 0.32");
        // About 0.32 s in, both the picture's alpha and its child's x scale are about halfway.
        Assert.Equal(0.5f, picture.GetComponent<RawImage>().color.a, 1);
        Assert.Equal(0.5f, picture.GetChild(0).localScale.x, 1);
        host.Do("wait 0.5");
        Assert.Equal(1f, picture.GetComponent<RawImage>().color.a);
        var output = new StringWriter();
        // Console output is captured so the "OpenURL" line can be checked. It is then pointed back
        // at standard output, so later output is not lost in the StringWriter.
        System.Console.SetOut(output);
        host.Do("open");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("OpenURL " + Scene.ad_url, output.ToString());
        host.Do("close");
        host.Do("wait 0.3");
        // After "close", the ad is still showing 0.3 s in, and the picture is gone by 0.8 s.
        Assert.True(AdvertismentControll.instance.isShowing && picture.gameObject.activeSelf);
        host.Do("wait 0.5");
        Assert.False(AdvertismentControll.instance.isShowing || picture.gameObject.activeSelf);
    }
}
