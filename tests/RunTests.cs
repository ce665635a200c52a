/*
 * Drives one seeded play session through a Host. It checks that play starts the runner, that the
 * camera and score follow it, and that generated blocks, zombies and clouds stay within bounds. It
 * also checks that blocks left far behind are removed and free their material. Parallel runs are
 * off because the tests share singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RunTests
{
    [Fact]
    public void PlayBuildsTheCourseAndRuns()
    {
        // Fixed seed makes the random course repeatable between runs.
        Random.InitState(1);
        var host = new Host();
        Assert.Equal(BodyControll.MotionMode.Stand, PlayerControll.instance.motion);
        host.Do("play");
        host.Do("wait 1");
        var player = PlayerControll.instance;
        Assert.Equal(BodyControll.MotionMode.Run, player.motion);
        // One waited second must put the runner 9.8 to 10.3 units past x = -10.
        Assert.InRange(player.transform.position.x, -10f + 9.8f, -10f + 10.3f);
        // The camera follows before the runner moves at the end of the frame: one frame behind.
        Assert.Equal(10f - 10f / 60f, Camera.main.transform.position.x - player.transform.position.x, 3);
        Assert.Equal(((int)Camera.main.transform.position.x).ToString(), CameraControll.instance.text_score.text);
        var blocks = WorldControll.instance.blocks.Select(b => b.GetComponent<BoxCollider2D>().bounds).ToList();
        Assert.Equal(new Vector3(35, 10, 0), blocks[0].size);
        for (int i = 1; i < blocks.Count; i++)
        {
            // Starts at 1 because each block is measured against the previous one; the start block
            // only gets the size check above.
            Assert.InRange(blocks[i].min.x - blocks[i - 1].max.x, 7, 19);
            Assert.InRange(blocks[i].size.x, 15, 44);
            Assert.InRange(blocks[i].max.y - blocks[i - 1].max.y, -2, 2);
            Assert.InRange(Engine.FindAll<ZombieControll>().Count(z => Mathf.Abs(z.transform.position.x - blocks[i].center.x) < blocks[i].extents.x), 1, 2);
        }
        Assert.True(Camera.main.WorldToViewportPoint(blocks.Last().center).x > 2);
        CloudLayer layer = GameControll.instance.cloud_layers[0];
        Transform cloud = layer.clouds[0];
        float cloud_x = cloud.position.x;
        host.Do("wait 1");
        Assert.Equal(layer.speed * 10f, cloud.position.x - cloud_x, 1);

        // Far ahead, the start block is two viewports behind: it goes and frees its material.
        BlockControll first = WorldControll.instance.blocks[0];
        Assert.False(BlockCreator.instance.material_free[first.use_material]);
        player.transform.position += new Vector3(100, 0, 0);
        host.Do("wait 0.1");
        // Unity's == reports a destroyed object as null, yet the stale reference still reads
        // use_material.
        Assert.True(first == null);
        Assert.True(BlockCreator.instance.material_free[first.use_material]);
        Assert.True(Camera.main.WorldToViewportPoint(WorldControll.instance.blocks.Last().transform.position).x > 2);
    }
}
