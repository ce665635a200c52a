// The host's part, not the game's: builds what the Unity scene and its prefabs would hold. Art is blank.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builds every object before Engine.Load awakes them. Host keeps runner, canvas and the two
/// game buttons so it can drive and read them.
/// </summary>
public class Scene
{
    /// <summary>
    /// These are the player's layer and the layer of the rope's line collider. The pair is ignored
    /// below, so the rope never meets the runner.
    /// </summary>
    public const int PlayerLayer = 8, RopeLayer = 9;
    public const string ad_url = "https://example.com/";

    public GameObject runner, canvas;
    public Button jump_button, kick_button;

    public Scene()
    {
        // This registers the layer pair that Engine.Contacts skips when it pairs overlapping
        // colliders.
        Physics2D.IgnoreLayerCollision(PlayerLayer, RopeLayer);
        // The canvas is the parent of every UI object that UI<T> makes without a parent of its
        // own.
        canvas = new GameObject("Canvas", typeof(RectTransform));

        // The MainCamera tag is what Camera.main looks up, and both Host and the game scripts read
        // the camera through it.
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraControll)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = 10;
        Text score = UI<Text>("Score");
        score.text = "0";
        // The same Text later becomes the pause menu's score_text.
        camera.GetComponent<CameraControll>().text_score = score;

        // The runner, his buttons and the floating texts.
        runner = new GameObject("Player", typeof(BoxCollider2D), typeof(PlayerControll), typeof(BodyControll)) { tag = "Player", layer = PlayerLayer };
        // The collider is 0.8 by 1.4 and Box raises it by 0.1. With the runner at y 0.6, it spans
        // y 0 to 1.4.
        runner.transform.position = new Vector3(-10, 0.6f, 0);
        Box(runner, 0.8f, 1.4f);
        Figure(runner, BodyControll.CharacterType.Player, "Player", typeof(BodyTile));
        var player = runner.GetComponent<PlayerControll>();
        jump_button = GameButton("JumpButton", "JUMP");
        kick_button = GameButton("KickButton", "KICK");
        player.button_jump = jump_button;
        player.button_kick = kick_button;
        player.game_texts_parent = new GameObject("GameTexts", typeof(RectTransform));
        // Prefab takes this template out of the scene, so it gets no frames and FindAll never
        // lists it.
        player.game_text_prefab = Engine.Prefab(new GameObject("GameText", typeof(RectTransform), typeof(Text), typeof(GameTextControll)));

        // The world: blocks, zombies, rope and clouds.
        var world = new GameObject("WorldControll", typeof(WorldControll)).GetComponent<WorldControll>();
        world.blocks_parent = new GameObject("Blocks").transform;
        // The list starts empty; Host reads it for the blocks part of the status.
        world.blocks = new System.Collections.Generic.List<BlockControll>();
        var creator = new GameObject("BlockCreator", typeof(BlockCreator)).GetComponent<BlockCreator>();
        creator.block_prefab = Engine.Prefab(new GameObject("Block", typeof(BoxCollider2D), typeof(MeshRenderer), typeof(BlockControll)));
        var zombie = new GameObject("Zombie", typeof(BoxCollider2D), typeof(ZombieControll), typeof(BodyControll)) { tag = "Zombie" };
        // The zombie gets its collider and limbs before Prefab takes the whole tree out of the
        // scene, limbs included.
        Box(zombie, 1f, 1.4f);
        Figure(zombie, BodyControll.CharacterType.Zombie, "Zombie", null);
        creator.zombie_prefab = Engine.Prefab(zombie);
        new GameObject("PlayerAnimation", typeof(PlayerAnimation));
        var rope = new GameObject("RopeControll", typeof(RopeControll));
        // The mask has every layer bit but the player's: 1 << 8 is 256, and ~256 is -257.
        rope.GetComponent<RopeControll>().non_player = ~(1 << PlayerLayer);
        // The line's collider sits on RopeLayer, which the ignored pair keeps apart from the
        // runner's PlayerLayer colliders.
        var line = new GameObject("Line", typeof(BoxCollider2D)) { layer = RopeLayer };
        line.GetComponent<BoxCollider2D>().size = new Vector2(0.01f, 0.01f);
        line.transform.SetParent(rope.transform, false);
        var cloud = Engine.Prefab(new GameObject("Cloud", typeof(SpriteRenderer)));
        var layers = new CloudLayer[2];
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i] = new GameObject("CloudLayer" + i, typeof(CloudLayer)).GetComponent<CloudLayer>();
            layers[i].clouds = new System.Collections.Generic.List<Transform>();
            layers[i].cloud_prefab = cloud;
            // Layer 0 moves at speed 0.3 at height 0.8, and layer 1 at 0.6 at height 0.65.
            layers[i].speed = 0.3f + 0.3f * i;
            layers[i].y = 0.8f - 0.15f * i;
        }
        // Resources.Load finds these prefabs, and the nine materials BlockMaterial0 to
        // BlockMaterial8, only by these exact paths.
        Resources.Add("Prefabs/BrockenWall", Engine.Prefab(new GameObject("BrockenWall", typeof(SpriteRenderer), typeof(BrockenWallControll))));
        var pointer = new GameObject("Pointer", typeof(SpriteRenderer), typeof(PointerControll));
        var pulse = pointer.GetComponent<PointerControll>();
        pulse.min_scale = 0.5f; pulse.max_scale = 1f; pulse.min_color = 0.5f; pulse.max_color = 1f;
        Resources.Add("Prefabs/Pointer", Engine.Prefab(pointer));
        for (int i = 0; i < 9; i++)
            Resources.Add("Materials/BlockMaterial" + i, new Material { name = "BlockMaterial" + i });

        // The game, the pause menu and its count, the tutorial text.
        var game = new GameObject("GameControll", typeof(GameControll)).GetComponent<GameControll>();
        game.cloud_layers = layers;
        game.tutorial_text = UI<Text>("TutorialText");
        var pause = UI<PauseMenuControll>("PauseMenu");
        pause.back = UI<RawImage>("Back", pause.gameObject).gameObject;
        pause.down = UI<RectTransform>("Down", pause.gameObject).gameObject;
        GameButton("ResumeButton", "RESUME").transform.SetParent(pause.down.transform, false);
        // The back and the lower panel, with its resume button, stay hidden until a pause. Status
        // reports the pause menu only while back is active.
        pause.back.SetActive(false);
        pause.down.SetActive(false);
        // GameButton gave both buttons an Image, and the pause menu takes those Images here.
        pause.jump_button = jump_button.GetComponent<Image>();
        pause.kick_button = kick_button.GetComponent<Image>();
        pause.pause_button = UI<Image>("PauseButton");
        pause.pause_button.gameObject.AddComponent<Button>();
        pause.score_text = score;
        var resume = UI<ResumeMenu>("ResumeMenu");
        resume.time_text = UI<Text>("Count", resume.gameObject);
        // The count stays hidden until it is shown, and Status lists it only while it is active in
        // the hierarchy.
        resume.time_text.gameObject.SetActive(false);

        // The main menu: its figure, clouds, title and stats, and the ad overlay.
        var menu = new GameObject("MenuControll", typeof(MenuControll)).GetComponent<MenuControll>();
        menu.stats_text = UI<Text>("StatsText");
        menu.clouds = new UICloudControll[2];
        for (int i = 0; i < menu.clouds.Length; i++)
        {
            menu.clouds[i] = UI<UICloudControll>("MenuCloud" + i);
            // Cloud 0 starts at -800,300 and moves at 40; cloud 1 starts at 100,400 and moves at
            // 25.
            menu.clouds[i].start_x = -800 + 900 * i;
            menu.clouds[i].start_y = 300 + 100 * i;
            menu.clouds[i].speed = 40 - 15 * i;
        }
        var figure = new GameObject("PlayerMenu", typeof(PlayerMenuControll), typeof(BodyControll));
        // The menu figure gets limbs with no colliders, because Figure adds none for PlayerMenu.
        Figure(figure, BodyControll.CharacterType.PlayerMenu, "Untagged", null);
        var title = UI<UITransformAnimation>("Title");
        title.normal_position = new Vector3(0, 350, 0);
        title.animation_time = 2;
        title.jump_time = 2;
        title.jump_speed = 300;
        title.gravity = 1500;
        var ad = UI<AdvertismentControll>("Advertisment");
        UI<RectTransform>("Inner", UI<RawImage>("Picture", ad.gameObject).gameObject);
    }

    /// <summary>A UI object on the canvas, or under the given parent, with one component of type T.</summary>
    T UI<T>(string name, GameObject parent = null) where T : Component
    {
        // Both a RectTransform and T are added. SetParent with false keeps the local values, so
        // the object sits at its parent's origin.
        var go = new GameObject(name, typeof(RectTransform), typeof(T));
        go.transform.SetParent((parent ?? canvas).transform, false);
        return go.GetComponent<T>();
    }

    Button GameButton(string name, string label)
    {
        Button button = UI<Button>(name);
        // The pause menu later takes this Image from jump and kick. The Label child gives each
        // button its visible word, which Status leaves out.
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<ButtonControll>();
        UI<Text>("Label", button.gameObject).text = label;
        return button;
    }

    static void Box(GameObject go, float width, float height)
    {
        go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        // Every collider that Box sets up is lifted 0.1 above its object's origin.
        go.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.1f);
    }

    /// <summary>The ten limbs that BodyControll poses: segments 0.2 long, the head at a tenth of its size.</summary>
    static void Figure(GameObject root, BodyControll.CharacterType character, string tag, Type tile)
    {
        var body = root.GetComponent<BodyControll>();
        body.character = character;
        // Each limb copies the root's tag and layer. Limbs of the menu figure get no collider, and
        // tile, when given, is added to every limb.
        Transform Limb(string name, float width, float height, float scale)
        {
            var limb = new GameObject(name) { tag = tag, layer = root.layer };
            limb.transform.SetParent(root.transform, false);
            limb.transform.localScale = Vector3.one * scale;
            if (character != BodyControll.CharacterType.PlayerMenu)
                limb.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            if (tile != null) limb.AddComponent(tile);
            return limb.transform;
        }
        // At scale 0.1 the head's 6 by 6 collider covers 0.6 by 0.6, while the other limbs keep
        // scale 1.
        body.head = Limb("Head", 6, 6, 0.1f);
        body.body = Limb("Body", 0.2f, 0.4f, 1);
        body.upper_arm_right = Limb("UpperArmRight", 0.1f, 0.2f, 1);
        body.lower_arm_right = Limb("LowerArmRight", 0.1f, 0.2f, 1);
        body.upper_arm_left = Limb("UpperArmLeft", 0.1f, 0.2f, 1);
        body.lower_arm_left = Limb("LowerArmLeft", 0.1f, 0.2f, 1);
        body.upper_leg_right = Limb("UpperLegRight", 0.1f, 0.2f, 1);
        body.lower_leg_right = Limb("LowerLegRight", 0.1f, 0.2f, 1);
        body.upper_leg_left = Limb("UpperLegLeft", 0.1f, 0.2f, 1);
        body.lower_leg_left = Limb("LowerLegLeft", 0.1f, 0.2f, 1);
    }
}
