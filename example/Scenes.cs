// The scenes, built in code from the game's components with every public field set as the editor
// would set it. One world unit is 120 pixels of the 1080 x 1920 screen; the canvas maps a UI unit to
// a pixel. Art is blank named sprites.
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public const int LevelCount = 12;
    const float Size = 8;

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y);
        g.transform.localScale = Vector3.one;
        return g;
    }

    static SpriteRenderer Draw(GameObject g, string sprite, int order = 0)
    {
        var r = g.AddComponent<SpriteRenderer>();
        r.sprite = new Sprite(sprite);
        r.sortingOrder = order;
        return r;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>Prefabs: ordinary objects under an inactive holder.</summary>
    static Transform Prefabs()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    static Camera MainCamera()
    {
        var g = Obj("Main Camera");
        g.tag = "MainCamera";
        g.transform.position = new Vector3(0, 0, -10);
        var cam = g.AddComponent<Camera>();
        cam.orthographicSize = Size;
        return cam;
    }

    /// <summary>A canvas of the camera's view: its units are pixels from the screen's centre.</summary>
    static Transform Canvas()
    {
        var g = new GameObject("Canvas", typeof(RectTransform));
        g.transform.localScale = Vector3.one * (2 * Size / Screen.height);
        return g.transform;
    }

    static GameObject Ui(string name, Transform parent, float x, float y, float w = 100, float h = 100)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        g.transform.localScale = Vector3.one;
        var r = (RectTransform)g.transform;
        r.anchoredPosition = new Vector2(x, y);
        r.sizeDelta = new Vector2(w, h);
        return g;
    }

    static Image Picture(GameObject g, string sprite)
    {
        var i = g.AddComponent<Image>();
        i.sprite = new Sprite(sprite);
        return i;
    }

    static Text Label(string name, Transform parent, float x, float y)
    {
        return Ui(name, parent, x, y).AddComponent<Text>();
    }

    static void OnClick(GameObject g, UnityAction action) => g.AddComponent<Button>().onClick.AddListener(action);

    public static void Menu()
    {
        MainCamera();
        var audio = Obj("AudioManager");
        var music = Obj("Music", audio.transform).AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>().music = music;
        Obj("AnalyticsManager").AddComponent<AnalyticsManager>();

        var panel = Ui("MenuPanel", Canvas(), 0, 0);
        panel.AddComponent<MenuPanel>();
        var locked = new Sprite("lock");
        MenuWorld previous = null;
        for (int w = 0; w < 2; w++)
        {
            var world = Ui("World " + (w + 1), panel.transform, 0, 500 - 350 * w, 900, 300);
            Picture(world, "world " + (w + 1));
            var menuWorld = world.AddComponent<MenuWorld>();
            OnClick(world, menuWorld.Click);
            menuWorld.origin = 6 * w;
            menuWorld.previous = previous;
            menuWorld.counterShadow = Label("Counter Shadow", world.transform, 300, 0);
            menuWorld.counterFill = Label("Counter", world.transform, 300, 0);
            menuWorld.levelRow1 = new List<Image>();
            menuWorld.levelRow2 = new List<Image>();
            for (int i = 0; i < 6; i++)
            {
                int level = 6 * w + i + 1;
                var button = Ui("Level " + level, world.transform, -250 + 250 * (i % 3), -155, 200, 200);
                (i < 3 ? menuWorld.levelRow1 : menuWorld.levelRow2).Add(button.AddComponent<Image>());
                var menuLevel = button.AddComponent<MenuLevel>();
                menuLevel.level = level;
                menuLevel.locked = locked;
                menuLevel.unlocked = new Sprite("level " + level);
                OnClick(button, menuLevel.Click);
            }
            previous = menuWorld;
        }
    }

    /// <summary>Levels 1, 4, 7 and 10: carrots in a row below the character; 2, 5, 8 and 11: a carrot
    /// box in a lane; 3, 6, 9 and 12: a bounce ball, a redirectioner, a bush, a chilli, a bomb and a
    /// hole. Levels 1 to 6 are world 1, 7 to 12 world 2.</summary>
    public static void Level(int n)
    {
        int layout = (n - 1) % 3;
        var resizer = MainCamera().gameObject.AddComponent<CameraResizer>();
        resizer._9_16_orthosize = Size;
        resizer._9_19_5_orthosize = Size * 19.5f / 16f;
        var prefabs = Prefabs();

        var sky = Obj("Sky");
        sky.transform.localScale = new Vector3(12, 20, 1);
        Draw(sky, "sky", -100);
        var skyManager = sky.AddComponent<SkyManager>();
        skyManager.direction = new Vector2(1, 0.3f);
        skyManager.speed = 0.05f;
        skyManager.colorChangeCos = 0.2f;
        skyManager.colorA = new Color(0.55f, 0.8f, 1f);
        skyManager.colorB = new Color(1f, 0.75f, 0.6f);

        var cloud = Obj("Cloud", prefabs);
        Draw(cloud, "cloud", -90);
        var clouds = Obj("Clouds").AddComponent<CloudGenerator>();
        clouds.spawnPoints = new List<Vector2> { new Vector2(-2.5f, -9), new Vector2(2.5f, -9) };
        clouds.minMaxDelaySeconds = new Vector2(4, 8);
        clouds.speed = 2;
        clouds.maxY = 9;
        clouds.cloudPrefab = cloud;

        var surface = Obj("Surface");
        var below = Obj("Below");
        below.SetActive(false);
        Draw(Obj("Below Ground", below.transform), "underground", -50);

        foreach (var (x, y, w, h) in new[] { (0f, 6.5f, 10f, 1f), (0f, -6.5f, 10f, 1f), (-4.5f, 0f, 1f, 14f), (4.5f, 0f, 1f, 14f) })
            Wall("Wall", null, x, y, w, h);

        var canvas = Canvas();
        var manager = Obj("LevelManager").AddComponent<LevelManager>();
        manager.levelID = n;
        manager.worldID = (n - 1) / 6 + 1;
        manager.levels = new List<GameObject> { surface, below };
        manager.playableArea = new Rect(-4, -6, 8, 12);
        manager.drawableArea = new Rect(-4.5f, -7, 9, 14);
        manager.tutorialArea = new Rect(-2, -5.5f, 4, 2.5f);
        manager.lineTutorial = n == 1;
        manager.carrotHUD = Hud("Carrots HUD", canvas, -440, CollectibleHud.TypeOfCollectible.Carrots);
        manager.moneyHUD = Hud("Money HUD", canvas, 240, CollectibleHud.TypeOfCollectible.Money);
        manager.carrots = new[] { Label("Carrots Shadow", canvas, -330, 880), Label("Carrots", canvas, -330, 880) };
        manager.money = new[] { Label("Money Shadow", canvas, 350, 880), Label("Money", canvas, 350, 880) };

        var line = Obj("Line", prefabs);
        line.AddComponent<LineRenderer>().widthCurve = new AnimationCurve(new Keyframe(0, 0.3f));
        line.AddComponent<Line>();
        Obj("DrawLine").AddComponent<DrawLine>().linePrefab = line;

        var avatar = Avatar(prefabs, layout == 0 ? 3.5f : layout == 1 ? 4.5f : 0);

        var menu = Ui("Menu", canvas, -420, 780);
        Picture(menu, "menu");
        var toMenu = menu.AddComponent<LevelToMenu>();
        toMenu.shadowCounter = Label("Number Shadow", menu.transform, 0, 0);
        toMenu.fillCounter = Label("Number", menu.transform, 0, 0);
        OnClick(menu, toMenu.Click);
        foreach (var (type, x, y) in new[] { (MapButton.Type.Title, 0, 780), (MapButton.Type.Next, 350, -880), (MapButton.Type.Previous, -350, -880) })
        {
            var g = Ui(type.ToString(), canvas, x, y);
            g.AddComponent<Text>();
            Label(type + " Shadow", g.transform, 0, 0);
            var mapButton = g.AddComponent<MapButton>();
            mapButton.HUDtype = type;
            OnClick(g, mapButton.LoadLevel);
        }
        Label("CountDown", canvas, 0, 700).gameObject.AddComponent<CountDown>();
        var strip = Obj("Custom Line").AddComponent<CustomLine>();
        strip.width = 0.1f;
        strip.points = new List<Vector2> { new Vector2(-3, -7.5f), new Vector2(-1, -7), new Vector2(1, -7.5f), new Vector2(3, -7) };

        var carrot = Pickup("Carrot", prefabs, 0, 0, Collectible.GoalType.Carrot);
        carrot.GetComponent<Collectible>().jump = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        if (layout == 0)
        {
            foreach (var y in new[] { 2f, 0.5f, -1f }) Pickup("Carrot", surface.transform, 0, y, Collectible.GoalType.Carrot);
            Pickup("Coin", surface.transform, 0, 1.25f, Collectible.GoalType.Money);
            manager.maxLevelCarrots = 3;
            if (n == 1) AddTutorial(canvas, Tutorial.TutorialType.Line, 1);
        }
        else if (layout == 1)
        {
            // A lane: thrown carrots land on the character's way.
            manager.playableArea = new Rect(-0.35f, -6, 0.7f, 12);
            var box = Wall("Carrot Box", surface.transform, 0, -3, 0.9f, 0.9f).gameObject.AddComponent<Collectible>();
            box.type = Collectible.GoalType.CarrotBox;
            box.carrotCount = 3;
            box.explosionRadius = 1.5f;
            box.jumpSpeed = 4;
            box.carrotPrefab = carrot;
            manager.maxLevelCarrots = 3;
            if (n == 2) AddTutorial(canvas, Tutorial.TutorialType.Win, 2);
        }
        else
        {
            var ball = Obj("Bounce Ball", surface.transform, -2.5f, 0);
            Draw(ball, "bounce ball");
            Box(ball, 0.8f, 0.8f);
            ball.AddComponent<BounceBall>();
            var arrow = Obj("Redirectioner", surface.transform, 2.5f, 0);
            Draw(arrow, "arrow down");
            Box(arrow, 0.6f, 0.6f, true);
            arrow.AddComponent<Redirectioners>().newDirection = new Vector2(0, -1);
            Bush(surface.transform, prefabs, 2.5f, -4);
            Pickup("Chilli", surface.transform, 2, -2, Collectible.GoalType.Chilli);
            Bomb(surface.transform, 0, -4);
            Pickup("Hole", surface.transform, 0, 3, Collectible.GoalType.Hole);
            Pickup("Carrot", surface.transform, -3, 5, Collectible.GoalType.Carrot);
            Pickup("Carrot", below.transform, 0, 4.5f, Collectible.GoalType.Carrot);
            manager.maxLevelCarrots = 2;
            if (n == 3) AddTutorial(canvas, Tutorial.TutorialType.Lose, 3);
        }
    }

    static BoxCollider2D Wall(string name, Transform parent, float x, float y, float w, float h)
    {
        var g = Obj(name, parent, x, y);
        g.transform.localScale = new Vector3(w, h, 1);
        Draw(g, name.ToLowerInvariant());
        g.AddComponent<LevelElement>();
        return Box(g, 1, 1);
    }

    static Animator Hud(string name, Transform canvas, float x, CollectibleHud.TypeOfCollectible type)
    {
        var g = Ui(name, canvas, x, 880, 80, 80);
        Picture(g, name.ToLowerInvariant());
        g.AddComponent<CollectibleHud>().type = type;
        return g.AddComponent<Animator>();
    }

    /// <summary>A collectible with its shadow and sorting anchor.</summary>
    static GameObject Pickup(string name, Transform parent, float x, float y, Collectible.GoalType type)
    {
        var g = Obj(name, parent, x, y);
        var sprites = new List<SpriteRenderer> { Draw(g, name.ToLowerInvariant()) };
        Box(g, 0.5f, 0.5f, true);
        var collectible = g.AddComponent<Collectible>();
        collectible.type = type;
        if (type != Collectible.GoalType.Money && type != Collectible.GoalType.Carrot) return g;
        var shadow = Obj(name + " Shadow", g.transform, 0, -0.6f);
        Draw(shadow, "shadow", -1);
        collectible.shadow = shadow.transform;
        var sorting = g.AddComponent<SortingOrder>();
        sorting.anchor = Obj("Anchor", g.transform, 0, -0.3f).transform;
        sorting.sprt = sprites;
        return g;
    }

    static GameObject Avatar(Transform prefabs, float y)
    {
        var avatar = Obj("Avatar", null, 0, y);
        avatar.tag = "avatar";
        avatar.transform.localScale = Vector3.one * 0.85f;
        Box(avatar, 0.7f, 0.7f);
        avatar.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

        var body = Obj("Body", avatar.transform);
        var names = new[] { "up", "up right", "right", "down right", "down", "down left", "left", "up left", "dead", "sleeping" };
        var directions = names.Select(s => Draw(Obj("Avatar " + s, body.transform), "avatar " + s)).ToList();
        for (int i = 0; i < 3; i++)
        {
            var z = Obj("Z", directions[9].transform, 0.2f, 0.3f).AddComponent<ZParticle>();
            Draw(z.gameObject, "z", 1);
            z.A = new Vector3(0.2f, 0.3f);
            z.B = new Vector3(0.6f, 1.2f);
            z.delay = i * 1.3f;
            z.parent = directions[9];
        }

        var blackHole = Obj("Black Hole", avatar.transform).AddComponent<Animator>();
        blackHole.events.Add(("getIn", 0.5f, "Enter"));
        blackHole.events.Add(("getIn", 1f, "UnFreeze"));
        blackHole.gameObject.AddComponent<Hole>();

        var fire = Obj("Fire", prefabs).AddComponent<Fire>();
        fire.rigidness = 1;
        fire.lines = new List<LineRenderer> { Obj("Flame", fire.transform).AddComponent<LineRenderer>(), Obj("Glow", fire.transform).AddComponent<LineRenderer>() };
        var step = Obj("Step", prefabs);
        Draw(step, "step", -5);
        step.AddComponent<FootStep>();
        var fireStep = Obj("Fire Step", prefabs);
        Draw(fireStep, "fire step", -5);
        fireStep.AddComponent<FootStep>().fire = true;

        var controller = avatar.AddComponent<AvatarController>();
        controller.speed = 4;
        controller.bodyRenderer = body.transform;
        controller.directions = directions;
        controller.firePrefab = fire.gameObject;
        controller.blackHole = blackHole;
        var trail = avatar.AddComponent<TrailGenerator>();
        trail.footStepPrefab = step;
        trail.footStepPrefabFire = fireStep;
        var sorting = avatar.AddComponent<SortingOrder>();
        sorting.anchor = avatar.transform;
        sorting.sprt = directions;
        return avatar;
    }

    static void Bush(Transform parent, Transform prefabs, float x, float y)
    {
        var leaf = Obj("Leaf", prefabs).AddComponent<Leaf>();
        leaf.rotationAnchor = Obj("Rotation", leaf.transform, 0, 0.5f).transform;
        leaf.spriteAnchor = Obj("Leaf Sprite", leaf.rotationAnchor).transform;
        leaf.leaf = Draw(leaf.spriteAnchor.gameObject, "leaf", 5);

        var bush = Obj("Bush", parent, x, y);
        Draw(bush, "bush");
        Box(bush, 1, 1);
        bush.AddComponent<Bouncer>();
        var shooter = bush.AddComponent<ParticleShooter>();
        shooter.prefab = leaf.gameObject;
        shooter.positions = new[] { -0.3f, 0f, 0.3f }.Select(dx => Obj("Leaf Spot", bush.transform, dx, 0.3f).transform).ToList();
    }

    static void Bomb(Transform parent, float x, float y)
    {
        var bomb = Wall("Bomb", parent, x, y, 0.8f, 0.8f).gameObject;
        bomb.AddComponent<Collectible>().type = Collectible.GoalType.Death;
        var animator = bomb.AddComponent<Animator>();
        animator.events.Add(("explode", 0.1f, "BreakIntoPieces"));
        animator.events.Add(("explode", 0.3f, "KillAvatar"));
        var pieces = Obj("Pieces", bomb.transform);
        pieces.transform.localScale = new Vector3(1.25f, 1.25f, 1);
        for (int i = 0; i < 6; i++)
            Draw(Obj("Debris", pieces.transform, Mathf.Cos(i * 1.05f) * 1.2f, Mathf.Sin(i * 1.05f) * 1.2f), "debris", 2);
        bomb.AddComponent<ExplodingParticles>().particleAnchor = pieces.transform;
    }

    static void AddTutorial(Transform canvas, Tutorial.TutorialType type, int number)
    {
        var g = Ui(type + " Tutorial", canvas, 0, 0, 1080, 1920);
        var tutorial = g.AddComponent<Tutorial>();
        tutorial.Type = type;
        tutorial.tutorialNR = number;
        tutorial.overlay = Picture(g, "overlay");
        tutorial.overlay.color = new Color(0, 0, 0, 0.6f);
        tutorial.animations = Ui("Hand", g.transform, 0, -500);
        Picture(tutorial.animations, "hand");
    }

    public static void Tiles()
    {
        MainCamera();
        var prefabs = Prefabs();
        var generator = Obj("LevelGenerator").AddComponent<LevelGenerator>();
        generator.prefab1x1 = Obj("Tile 1x1", prefabs);
        generator.prefab2x2 = Obj("Tile 2x2", prefabs);
        generator.prefab2x2.transform.localScale = new Vector3(2, 2, 1);
        foreach (var p in new[] { generator.prefab1x1, generator.prefab2x2 })
        {
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<Tile>();
        }
        generator.tilePositions = new LevelGenerator.Matrix();
        for (int y = 0; y < 10; y++)
        {
            var row = new LevelGenerator.MatrixLine();
            for (int x = 0; x < 7; x++) row.line.Add(new Vector3(x - 3, 4.5f - y));
            generator.tilePositions.lines.Add(row);
        }
        generator.tiles = new List<Tile>();
        generator.tileAnchor1 = Obj("Layer 1").transform;
        generator.tileAnchor2 = Obj("Layer 2").transform;
        List<Sprite> Set(string name) => Enumerable.Range(1, 3).Select(i => new Sprite(name + " " + i)).ToList();
        generator._1_1x1 = Set("layer 1 small");
        generator._1_2x2 = Set("layer 1 big");
        generator._2_1x1 = Set("layer 2 small");
        generator._2_2x2 = Set("layer 2 big");
    }

    public static void Facebook()
    {
        MainCamera();
        Obj("Access Token Menu").AddComponent<AccessTokenMenu>();
        Obj("App Events").AddComponent<AppEvents>();
    }
}
