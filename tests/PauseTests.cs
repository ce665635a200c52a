/*
 * Tests for pausing: a pause freezes the run, "resume" runs a 3-2-1 count before play goes on, and
 * the pause menu fades its parts in and out. Paused builds a seeded run that is paused half a
 * second after play. The tests then read GameControll.pause_factor, the count's Text and the
 * fields of PauseMenuControll.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests
{
    static PlayerControll player => PlayerControll.instance;
    static Text count => ResumeMenu.instance.time_text;

    /// <summary>
    /// A pause before play leaves pause_factor at 1, so pausing only takes hold during a run. The
    /// run is paused 0.5 s after it starts.
    /// </summary>
    static Host Paused()
    {
        Random.InitState(1);
        var host = new Host();
        host.Do("pause");
        Assert.Equal(1f, GameControll.instance.pause_factor);
        host.Do("play");
        host.Do("wait 0.5");
        host.Do("pause");
        return host;
    }

    [Fact]
    public void PauseStopsEverythingAndResumeCountsDown()
    {
        var host = Paused();
        Vector3 runner = player.transform.position;
        var zombies = Engine.FindAll<ZombieControll>().Select(z => z.transform.position).ToList();
        string score = CameraControll.instance.text_score.text;
        // Time passes and jump and kick are pressed while paused. None of this may move the runner
        // or the zombies, change the score, start a jump or leave the run motion.
        host.Do("wait 1");
        host.Do("jump");
        host.Do("kick");
        Assert.Equal(runner, player.transform.position);
        Assert.Equal(zombies, Engine.FindAll<ZombieControll>().Select(z => z.transform.position));
        Assert.Equal(score, CameraControll.instance.text_score.text);
        Assert.Equal(BodyControll.MotionMode.Run, player.motion);
        Assert.Equal(0f, player.speed_y);

        // The count shows "3" at once and steps down about every 0.67 s. pause_factor stays 0
        // through "1" and turns to 1 only once the count is hidden.
        host.Do("resume");
        Assert.Equal("3", count.text);
        host.Do("wait 0.67");
        Assert.Equal("2", count.text);
        host.Do("wait 0.67");
        Assert.Equal("1", count.text);
        Assert.Equal(0f, GameControll.instance.pause_factor);
        host.Do("wait 0.67");
        Assert.False(count.gameObject.activeSelf);
        Assert.Equal(1f, GameControll.instance.pause_factor);
        host.Do("wait 0.1");
        // Within 0.1 s of the count ending, the runner is more than 0.9 ahead of where the pause
        // held it.
        Assert.True(player.transform.position.x > runner.x + 0.9f);
    }

    [Fact]
    public void PausingDuringTheCountCancelsIt()
    {
        var host = Paused();
        host.Do("resume");
        host.Do("wait 0.5");
        // A pause during the count hides the count and keeps the game paused, even 3 s later. The
        // next "resume" starts again from "3".
        host.Do("pause");
        Assert.False(count.gameObject.activeSelf);
        host.Do("wait 3");
        Assert.Equal(0f, GameControll.instance.pause_factor);
        host.Do("resume");
        Assert.Equal("3", count.text);
    }

    [Fact]
    public void ThePauseMenuFadesInWithItsBackdropPanelAndButtons()
    {
        var host = Paused();
        var menu = PauseMenuControll.instance;
        // After nine frames the menu alpha is 0.25. The backdrop is at half its full 230/255, the
        // panel is still 900 below its resting 0, the buttons are at half of 150/255 and the
        // score's red is at 0.25.
        for (int i = 0; i < 9; i++) host.Frame();
        Assert.Equal(0.25f, menu.alpha_current_state, 3);
        Assert.Equal(0.5f * 230f / 255f, menu.back.GetComponent<RawImage>().color.a, 3);
        Assert.Equal(-900f, menu.down.GetComponent<RectTransform>().anchoredPosition3D.y, 1);
        Assert.Equal(0.5f * 150f / 255f, menu.jump_button.color.a, 3);
        Assert.Equal(0.5f, menu.kick_button.GetComponentInChildren<Text>().color.a, 3);
        Assert.Equal(0.25f, menu.score_text.color.r, 3);
        host.Do("wait 1");
        // After a further second the fade-in is complete: the backdrop is at its full alpha, the
        // panel rests at 0, the pause button is hidden and the score's green is 1.
        Assert.Equal(230f / 255f, menu.back.GetComponent<RawImage>().color.a, 3);
        Assert.Equal(0f, menu.down.GetComponent<RectTransform>().anchoredPosition3D.y, 3);
        Assert.Equal(0f, menu.pause_button.color.a);
        Assert.Equal(1f, menu.score_text.color.g);
        host.Do("resume");
        host.Do("wait 1");
        // One second after resume, the backdrop and the panel are inactive, the kick button is
        // back to 150/255 and the score's blue is 0.
        Assert.False(menu.back.activeSelf || menu.down.activeSelf);
        Assert.Equal(150f / 255f, menu.kick_button.color.a, 3);
        Assert.Equal(0f, menu.score_text.color.b);
    }
}
