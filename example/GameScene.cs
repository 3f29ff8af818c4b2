/*
 * Builds the game scene in code each time Build runs. On the first call Prefabs makes the ground
 * tiles, four start maps, 24 levels of map pieces and the backgrounds into static fields; every
 * call then creates the camera, player, HUD canvas, door, map manager and background for the level
 * in SelectController.levelSelect. A level is a chain of map pieces laid end to end along x, each
 * carrying its spawn points as child transforms and the template fields its LoopMap script reads.
 * The x position is passed by ref through Piece, Final and Arena, so each piece starts where the
 * one before it ended. Map must run before Run, Coins and Spawn, since it fills the array fields
 * that they append to.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Select;
using UnityEngine;
using static Parts;
using UnityEngine.UI;

/// <summary>Scene 2, the Game: camera, player, canvas with its panels, door, the level's map pieces and the background.</summary>
public static class GameScene
{
    /// <summary>The ground's top; the view is 16 wide, so an end marker this far before a piece's end spawns the next one out of sight.</summary>
    public const float Top = -3.5f, Lead = 18f;
    /// <summary>
    /// Level index that ends in the Boss4 arena instead of a finish piece.
    /// </summary>
    const int Boss4Level = 9;
    /// <summary>
    /// Enemy kinds cycled by the map pieces: piece number g takes zombies[g % 13].
    /// </summary>
    static readonly string[] zombies = { "Spider", "Soldier", "Ghost", "BatYellow", "BatBlue", "BatRed", "Eagle", "BigEye", "DeadGirl", "DeadMan", "Dinosaur", "Hugo", "BrownSkull" };
    static GameObject[] starts, bgMaps;
    static GameObject[][] levels;
    /// <summary>
    /// Templates built once by Prefabs and shared by every piece and by every later Build.
    /// </summary>
    static GameObject tileStart, tileMid, tileEnd, tileEndNext, tileBoss, platform, platformMid, platformEnd, bgFinal3, bgFinal4;

    public static void Build()
    {
        // levels also serves as the built-once flag: Prefabs sets it, so later scenes reuse the
        // same templates.
        if (levels == null)
        {
            Prefabs();
        }
        int level = SelectController.levelSelect;
        GameObject cam = Child("Main Camera", null, 0, 0);
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // Music cycles with the level: levels 0, 4, 8 and so on play music0.
        cam.AddComponent<AudioSource>().clip = new AudioClip("music" + level % 4);
        // Strips at the view's left edge (GroundCollider reads the first as that edge) and a mid tile
        // further left: a boss mid tile counts both entries, and so moves ahead once out of sight.
        Box(cam, 0.2f, 30, true).offset = new Vector2(-8, 0);
        Box(cam, 0.2f, 30, true).offset = new Vector2(-10.5f, 0);
        // The kinematic body lets the camera's trigger strips register contacts while code moves
        // the camera.
        cam.AddComponent<Rigidbody2D>().isKinematic = true;
        CameraController cameraController = cam.AddComponent<CameraController>();

        // Centre at Top + 0.6 with a half height of 0.6 puts the player's feet at -3.5, on the
        // ground.
        GameObject player = Child("Player", null, -5.6f, Top + 0.6f);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        Sprite(player, "player", 0.8f, 1.2f);
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.mass = 2;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        Box(player, 0.8f, 1.2f, false);
        Animator animator = player.AddComponent<Animator>();
        // Attacks 1 and 2 use the 0.6 clip with a vertical push, attacks 3 and 4 the 0.5 clip with
        // a horizontal push; each key joins the state name and its number.
        for (int attack = 1; attack <= 4; attack++)
        {
            animator.clips["attack=" + attack] = attack <= 2
                ? new AnimationClip(0.6f, false, (0f, "ResetForcePlayer"), (0.1f, "AddForceVertical"), (0.6f, "Running"), (0.6f, "FinishAttack"))
                : new AnimationClip(0.5f, false, (0.1f, "AddForceHorizontal"), (0.5f, "FinishAttack"));
        }
        animator.clips["die"] = new AnimationClip(0.5f, false, (0f, "StartDie"));
        // Running back high ends in DieH; running back low and falling share one clip object that
        // ends in DieV.
        animator.clips["run=" + (int)StateRun.RunBackHigh] = new AnimationClip(0.4f, false, (0.4f, "DieH"));
        animator.clips["run=" + (int)StateRun.RunBackLow] = animator.clips["run=" + (int)StateRun.Falling] = new AnimationClip(0.4f, false, (0.4f, "DieV"));
        // Six sources, one per sound, added to the player in this order.
        foreach (string clip in new[] { "jump", "attack", "die", "hit", "coin", "zombieDie" })
        {
            player.AddComponent<AudioSource>().clip = new AudioClip(clip);
        }
        Player hero = player.AddComponent<Player>();
        // The ground checks sit at the two bottom corners (half width 0.4, half height 0.6);
        // checkRight sits 0.05 past the right edge, at the lower body.
        hero.groundCheckLeft = Child("groundCheckLeft", player.transform, -0.3f, -0.6f).transform;
        hero.groundCheckRight = Child("groundCheckRight", player.transform, 0.3f, -0.6f).transform;
        hero.checkRight = Child("checkRight", player.transform, 0.45f, -0.3f).transform;
        hero.coinExplosion = ObjectPrefabs.Make("CoinExplosion");
        hero.paticalBurst = ObjectPrefabs.Make("Burst");
        hero.hugoDie = new AudioClip("hugoDie");
        hero.bigEyeDie = new AudioClip("bigEyeDie");
        hero.deadGirlDie = new AudioClip("deadGirlDie");
        hero.dinosaurDie = new AudioClip("dinosaurDie");
        hero.ghostDie = new AudioClip("ghostDie");
        hero.soldierDie = new AudioClip("soldierDie");
        hero.batDie = new AudioClip("batDie");

        // The canvas is built with the hero so its attack buttons call the hero's methods; the
        // controller it returns is stored back on the hero.
        hero.canvasController = Canvas(hero);
        GameObject door = Door();
        cameraController.player = player;
        cameraController.doorBreak = door;
        // Levels 1, 5, 9 and so on get the dragon intro.
        if (level % 4 == 1)
        {
            // It switches the camera to following on arrival, so it comes after the pan (1.6 s) has
            // broken the door, started the attack and let the attack buttons take touches.
            ObjectPrefabs.Dragon(player, door).GetComponent<DragonBreakDoor>().start.position += new Vector3(-2, 0);
        }

        GameObject manager = Child("ManagerLoopMap", null, 0, 0);
        manager.tag = "ManagerLoopMap";
        ManagerLoopMap loop = manager.AddComponent<ManagerLoopMap>();
        loop.loopMapStart = starts;
        for (int i = 0; i < levels.Length; i++)
        {
            // Reflection fills the fields loopMapLevel0 through loopMapLevel23; GetField returns
            // null for a name it does not find as a public field, so ManagerLoopMap needs one such
            // field per built level or this line throws.
            typeof(ManagerLoopMap).GetField("loopMapLevel" + i).SetValue(loop, levels[i]);
        }

        // The background starts 6 left of the origin, and its looper is a trigger strip that rides
        // with the camera 16.1 to its left.
        CreateBG bg = Child("BG", null, -6, 0).AddComponent<CreateBG>();
        bg.bgMaps = bgMaps;
        bg.bgFinal3 = bgFinal3;
        bg.bgFinal4 = bgFinal4;
        GameObject looper = Child("BGLooper", cam.transform, -16.1f, 0);
        Box(looper, 0.2f, 30, true);
        looper.AddComponent<LoopBG>().createBG = bg;
    }

    static CanvasController Canvas(Player hero)
    {
        GameObject canvas = Child("Canvas", null, 0, 0);
        canvas.tag = "Canvas";
        canvas.AddComponent<AudioSource>().clip = new AudioClip("bonus");
        AudioSource click = canvas.AddComponent<AudioSource>();
        click.clip = new AudioClip("click");
        CanvasController hud = canvas.AddComponent<CanvasController>();
        hud.audioClick = click;
        // The sprites are ordered empty, half, full, so each heart starts on index 2, full.
        hud.spriteHeart = new[] { new Sprite("heartEmpty", 0.5f, 0.5f), new Sprite("heartHalf", 0.5f, 0.5f), new Sprite("heartFull", 0.5f, 0.5f) };
        hud.hearts = new Image[5];
        for (int i = 0; i < hud.hearts.Length; i++)
        {
            // Five hearts run along the top, 0.6 apart from x -7.5 to -5.1.
            hud.hearts[i] = Child("Heart" + (i + 1), canvas.transform, -7.5f + 0.6f * i, 4.5f).AddComponent<Image>();
            hud.hearts[i].sprite = hud.spriteHeart[2];
        }
        hud.txtLevel = Label(canvas, "txtLevel", 0, 4.5f);
        hud.txtCoin = Label(canvas, "txtCoin", 7, 4.5f);
        hud.txtCoin.text = "0";
        hud.effectStar = ObjectPrefabs.Make("StarEffect");
        hud.starWhite = new Sprite("starWhite", 1, 1);
        hud.starYellow = new Sprite("starYellow", 1, 1);
        hud.btnAttackVer = Button(canvas, "btnAttackVer", -6.5f, -4, hero.AttackVertical);
        hud.btnAttackHor = Button(canvas, "btnAttackHor", 6.5f, -4, hero.AttackHorizontal);
        // Both attack buttons start with raycastTarget off, so they take no touches until it is
        // turned on; the hero keeps the horizontal button's image.
        hud.btnAttackVer.image.raycastTarget = false;
        hud.btnAttackHor.image.raycastTarget = false;
        hero.btnAttackHor = hud.btnAttackHor.image;

        // pFade is made first because each panel script below takes it as its fade.
        hud.pFade = Panel(canvas, "pFade");
        hud.pFade.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        hud.pPause = Panel(canvas, "pPause");
        Pause pause = hud.pPause.AddComponent<Pause>();
        pause.audioClick = click;
        pause.fade = hud.pFade;
        Button(hud.pPause, "Continue", 0, 1, pause.Continue);
        Button(hud.pPause, "Retry", 0, 0, pause.Retry);
        Button(hud.pPause, "Menu", 0, -1, pause.Menu);

        hud.pGamOver = Panel(canvas, "pGamOver");
        GameOver over = hud.pGamOver.AddComponent<GameOver>();
        over.audioClick = click;
        over.fade = hud.pFade;
        Scores(hud.pGamOver);
        Button(hud.pGamOver, "Menu", -1, -1.5f, over.Menu);
        Button(hud.pGamOver, "Retry", 1, -1.5f, over.Retry);

        hud.pNextLevel = Panel(canvas, "pNextLevel");
        NextLevel next = hud.pNextLevel.AddComponent<NextLevel>();
        next.audioClick = click;
        next.fade = hud.pFade;
        Scores(hud.pNextLevel);
        // The stars sit at x -1, 0 and 1 and start white; each gets its own copy of the star
        // effect placed under it.
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = Child("Star" + i, hud.pNextLevel.transform, i - 2, 2);
            star.AddComponent<Image>().sprite = hud.starWhite;
            Place(hud.effectStar, star.transform, 0, 0);
        }
        Button(hud.pNextLevel, "Menu", -2, -1.5f, next.Menu);
        Button(hud.pNextLevel, "Retry", 0, -1.5f, next.Retry);
        Button(hud.pNextLevel, "Next", 2, -1.5f, next.Next);
        // All four panels are hidden last, after their children and scripts are in place.
        foreach (GameObject panel in new[] { hud.pFade, hud.pPause, hud.pGamOver, hud.pNextLevel })
        {
            panel.SetActive(false);
        }
        return hud;
    }

    static GameObject Panel(GameObject canvas, string name)
    {
        // Each panel gets an 8 by 6 image named after it, an "Out" animation of 0.3 that calls
        // AfterAnimation, and its own music clip named after the panel plus Music.
        GameObject panel = Child(name, canvas.transform, 0, 0);
        panel.AddComponent<Image>().sprite = new Sprite(name, 8, 6);
        Animator(panel, "Out", 0.3f, "AfterAnimation");
        panel.AddComponent<AudioSource>().clip = new AudioClip(name + "Music");
        return panel;
    }

    static void Scores(GameObject panel)
    {
        Label(panel, "txtScore", 0, 0.8f);
        Label(panel, "txtBestScore", 0, 0.2f);
    }

    static Text Label(GameObject parent, string name, float x, float y)
    {
        return Child(name, parent.transform, x, y).AddComponent<Text>();
    }

    static Button Button(GameObject parent, string name, float x, float y, Action call)
    {
        GameObject go = Child(name, parent.transform, x, y);
        go.AddComponent<Image>().sprite = new Sprite(name, 1, 1);
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(call);
        return button;
    }

    /// <summary>The door the intro breaks: its pieces wait inactive and are thrown when it breaks, to settle on the start map's floor.</summary>
    static GameObject Door()
    {
        // Centre at Top + 1 with height 2 stands the door on the ground, 1.2 to the right of the
        // player.
        GameObject door = Child("Door", null, -4.4f, Top + 1);
        Sprite(door, "door", 1, 2);
        Door1Break breaker = door.AddComponent<Door1Break>();
        breaker.doorBreak = new Sprite("doorBroken", 1, 2);
        breaker.pieces = new GameObject[3];
        for (int i = 0; i < breaker.pieces.Length; i++)
        {
            // The pieces stack at y -0.6, 0 and 0.6 inside the door and are renamed piece1 to
            // piece3 over the name Place gives them.
            GameObject piece = breaker.pieces[i] = Place(ObjectPrefabs.Make("DoorPiece"), door.transform, 0, 0.6f * (i - 1));
            piece.name = "piece" + (i + 1);
            piece.SetActive(false);
        }
        return door;
    }

    static void Prefabs()
    {
        // Start and end tiles are 1 wide and mid tiles 2 wide, while Run spaces them as 1.9775 for
        // the start and end pair and 1.985 per mid, a little under the sprite widths.
        tileStart = Tile("groundStart", 1, 1);
        tileMid = Tile("groundMid", 2, 1);
        tileEnd = Tile("groundEnd", 1, 1);
        tileEndNext = Tile("groundEndToSpawnNext", 1, 1);
        tileBoss = Tile("groundMidBoss", 2, 1);
        tileBoss.AddComponent<GroundMidBoss>();
        // Platforms: a grown hero runs under them and a vertical attack's jump lands on them.
        platform = Tile("platform", 3, 0.2f);
        platformMid = Tile("platformMid", 2, 0.2f);
        platformEnd = Tile("platformEnd", 1, 0.2f);
        starts = new GameObject[4];
        for (int i = 0; i < starts.Length; i++)
        {
            LoopMap map = Map("Start" + i, -12.5f);
            // Each start map is one run of 10 mids ending at local x 21.8275, which is world x
            // 9.3275 from its -12.5 origin; Close puts its EndMap at 21.8275 − 18 = 3.8275.
            float end = Run(map, 0, 10);
            Coins(map, 8, 14);
            Spawn(map, "Decorate", 4, Top + 0.5f);
            // Even start maps get a torch and odd ones a hanging light.
            Spawn(map, i % 2 == 0 ? "Torch" : "HangingLight", 11, Top + 1.5f);
            Place(ObjectPrefabs.Make("PieceFloor"), map.transform, 12, Top - 0.1f);
            starts[i] = Close(map, end, true);
        }
        // The count of 24 must match ManagerLoopMap's loopMapLevel fields, which Build fills by
        // index.
        levels = new GameObject[24][];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = Level(i);
        }
        bgMaps = new GameObject[4];
        for (int i = 0; i < bgMaps.Length; i++)
        {
            bgMaps[i] = Host.Prefab("bg" + i);
            bgMaps[i].tag = "Brick";
            Sprite(bgMaps[i], "bg" + i, 8, 10);
            Box(bgMaps[i], 8, 10, true);
        }
        // Only bgMaps[3] carries the two trees.
        Sprite(Child("tree", bgMaps[3].transform, -2, -1), "tree", 1.5f, 3);
        Sprite(Child("tree2", bgMaps[3].transform, 2, -1.5f), "tree2", 1.2f, 2);
        Sprite(bgFinal3 = Host.Prefab("bgFinal3"), "bgFinal3", 16, 10);
        Sprite(bgFinal4 = Host.Prefab("bgFinal4"), "bgFinal4", 16, 10);
    }

    /// <summary>A level's pieces, laid end to end from the start map's end; the last (level 4's piece 8, after the boss) holds the finish door.</summary>
    static GameObject[] Level(int level)
    {
        var pieces = new List<GameObject>();
        // This is the start map's right end, -12.5 + 1.9775 + 1.985 × 10 = 9.3275, so the first
        // piece joins it.
        float x = -12.5f + 1.9775f + 1.985f * 10;
        // Levels 0, 3, 6 and 9 have 3 pieces, levels 1, 7 and 10 have 4, levels 2, 5 and 8 have 5,
        // and level 4 has 8, the last being the Boss3 arena.
        int count = level == 4 ? 8 : 3 + level % 3;
        for (int j = 0; j < count; j++)
        {
            string name = "Map" + level + "_" + j;
            // g = level × 5 + j chooses the piece's layout; level 2's second piece uses g = 11.
            pieces.Add(level == 4 && j == 7 ? Arena(name, "Boss3", ref x) : Piece(name, level * 5 + j, ref x));
        }
        // Only level 9 ends in the Boss4 arena, which carries its own finish door; every other
        // level, level 4 included, ends in Final.
        pieces.Add(level == Boss4Level ? Arena("Map" + level + "_" + count, "Boss4", ref x) : Final("Map" + level + "_" + count, ref x));
        return pieces.ToArray();
    }

    /// <summary>A ground run (one with a gap below which a fall is caught), coins, a zombie and one group of objects, chosen by g.</summary>
    static GameObject Piece(string name, int g, ref float x)
    {
        LoopMap map = Map(name, x);
        // Pieces with g of 3, 7, 11 and so on have a gap: a 0-mid run of 1.9775, 2 empty units,
        // then an 8-mid run from 3.9775 ending at 21.835, with o = 5 moving the other objects past
        // the gap; without a gap the piece is one 5-mid run ending at 11.9025.
        bool gap = g % 4 == 3;
        float o = gap ? 5 : 0;
        float end = gap ? Run(map, Run(map, 0, 0) + 2, 8) : Run(map, 0, 5);
        // Half the gap pieces (g = 3, 11, 19 and so on) catch a fall with a trigger below the gap
        // near its centre (2.9775) and a check point 6 in; the other gap pieces get a Revival
        // object there.
        if (gap && g % 8 == 3)
        {
            EndMapLoopController fall = Mark<EndMapLoopController>(map.transform, "EndMapLoopController", 2.98f, Top - 3, 2, 1);
            fall.checkPoint = Child("checkPoint", map.transform, 6, Top + 0.8f);
        }
        else if (gap)
        {
            Place(ObjectPrefabs.Make("Revival"), map.transform, 2.98f, Top - 2.4f);
        }
        Coins(map, o + 1.5f);
        // For example, g = 11 gives zombies[11], Hugo.
        string zombie = zombies[g % zombies.Length];
        map.prefZombie = new[] { EnemyPrefabs.Make(zombie) };
        // The yellow bat flies at the hero's height for its level shot; blue and red fly high enough
        // that their falling shot meets the hero before they pass; the eagle carries its skull.
        float up = zombie == "BatBlue" || zombie == "BatRed" ? 5 : zombie == "Eagle" ? 2.5f : 0.6f;
        // The spawn heights work out to y 1.5 for the blue and red bats, -1 for the eagle and -2.9
        // for every other kind.
        map.pointSpawnZombie = new[] { Point(map, "Zombie", o + 10, Top + up) };
        // g % 6 picks one object group: a box with torch and decoration, a coin box with light, a
        // trap with a jar, a nail with two obstacles, a looping platform, or a fixed 3-wide
        // platform.
        switch (g % 6)
        {
            case 0:
                Spawn(map, "Box", o + 6, Top + 0.4f);
                Spawn(map, "Torch", o + 3, Top + 1.5f);
                Spawn(map, "Decorate", o + 8, Top + 0.5f);
                break;
            case 1:
                Spawn(map, "BoxCoin", o + 6, Top + 0.4f);
                Spawn(map, "HangingLight", o + 8, Top + 1);
                break;
            case 2:
                map.prefTraps = EnemyPrefabs.Make("Trap");
                map.pointSpawnTraps = new[] { Point(map, "Trap", o + 7, Top) };
                Spawn(map, "Jar", o + 5, Top + 0.35f);
                break;
            case 3:
                map.prefNail = EnemyPrefabs.Make("Nail");
                map.pointSpawnNail = new[] { Point(map, "Nail", o + 5.5f, Top + 0.15f) };
                map.prefObstacleFire = ObjectPrefabs.Make("ObstacleFire");
                map.prefObstacleGreen = ObjectPrefabs.Make("ObstacleGreen");
                map.pointSpawnObstacle = new[] { Point(map, "Obstacle", o + 2.5f, Top + 0.4f), Point(map, "Obstacle", o + 8, Top + 0.4f) };
                break;
            case 4:
                // The looping platform uses the 1-wide end tile as its start and one 2-wide mid,
                // 1.8 above the ground.
                map.prefLoopStartOW = platformEnd;
                map.prefLoopMidOW = platformMid;
                map.pointSpawnLoopOW = new[] { Point(map, "Platform", o + 5, Top + 1.8f) };
                map.numbMidLoopOW = new[] { 1 };
                Spawn(map, "Decorate", o + 3, Top + 0.5f);
                break;
            default:
                map.prefNotLoopOW = platform;
                map.pointSpawnNotLoopOW = new[] { Point(map, "Platform", o + 6, Top + 1.8f) };
                Spawn(map, "Jar", o + 4, Top + 0.35f);
                Spawn(map, "Torch", o + 9, Top + 1.5f);
                break;
        }
        // The earthquake (g % 5 == 1) and the moving smoke (g % 7 == 5) are added regardless of
        // the group chosen above.
        if (g % 5 == 1)
        {
            Place(ObjectPrefabs.Make("Earthquake"), Child("EarthquakePoint", map.transform, o + 9, Top + 0.5f).transform, 0, 0);
        }
        if (g % 7 == 5)
        {
            Place(ObjectPrefabs.Make("MovingSmoke"), map.transform, o + 4, Top + 1);
        }
        // x advances by the run's end, so the next piece starts flush with this one.
        x += end;
        // Every piece gets an EndMap marker except the fall-catching ones (g % 8 == 3).
        return Close(map, end, !gap || g % 8 != 3);
    }

    static GameObject Final(string name, ref float x)
    {
        LoopMap map = Map(name, x);
        // A 6-mid run ends at 13.8875, and the finish door stands 3 before that, at 10.8875; no
        // marker is made because Level adds this piece last.
        float end = Run(map, 0, 6);
        Coins(map, 2);
        map.prefDoorFinish = ObjectPrefabs.Make("DoorFinish");
        map.pointSpawnDoorFinish = Point(map, "DoorFinish", end - 3, Top + 1);
        x += end;
        return Close(map, end, false);
    }

    /// <summary>The boss arena: its ground is extended while the boss lives, and tranGround (the end marker, or the finish door) goes along.</summary>
    static GameObject Arena(string name, string boss, ref float x)
    {
        GameObject root = Host.Prefab(name);
        root.transform.position = new Vector3(x, 0);
        LoopMapForBoss arena = root.AddComponent<LoopMapForBoss>();
        arena.prefBoss = EnemyPrefabs.Make(boss);
        arena.prefGroundStart = tileStart;
        arena.prefGroundMid = tileBoss;
        arena.prefGroundEndToSpawnNext = tileEndNext;
        // Eleven boss mids make the arena 1.9775 + 1.985 × 11 = 23.8125 long, and the boss spawns
        // 8 before the end, at 15.8125.
        arena.numbGroundMid = 11;
        // The ground start point is nested under a Ground child, at the same tile-centre offsets
        // Run uses: 0.5 in from the start and 0.5 below Top.
        arena.pointSpawnGroundStart = Child("Point", Child("Ground", root.transform, 0, 0).transform, 0.5f, Top - 0.5f).transform;
        float end = 1.9775f + 1.985f * arena.numbGroundMid;
        arena.pointSpawnBoss = Child("BossPoint", root.transform, end - 8, Top + 1).transform;
        if (boss == "Boss4")
        {
            arena.tranGround = Child("Finish", root.transform, end - 2, Top + 1).transform;
            Place(ObjectPrefabs.Make("DoorFinish"), arena.tranGround, 0, 0);
        }
        else
        {
            // The Boss3 arena leads on to the next piece through an EndMap at 23.8125 − 18 =
            // 5.8125.
            arena.tranGround = Mark<EndMap>(root.transform, "EndMap", end - Lead, 0, 0.2f, 2).transform;
        }
        x += end;
        return root;
    }

    static LoopMap Map(string name, float x)
    {
        GameObject root = Host.Prefab(name);
        root.transform.position = new Vector3(x, 0);
        LoopMap map = root.AddComponent<LoopMap>();
        // Every public array field starts empty rather than null, so Add can copy it and a piece
        // that lacks some part holds an empty array for it.
        foreach (FieldInfo field in typeof(LoopMap).GetFields())
        {
            if (field.FieldType.IsArray)
            {
                field.SetValue(map, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
        }
        map.prefGroundStart = tileStart;
        map.prefGroundMid = tileMid;
        map.prefGroundEnd = tileEnd;
        map.prefGroundEndToSpawnNext = tileEndNext;
        return map;
    }

    /// <summary>A ground run from x with its start tile, mids and end tile; answers its right end.</summary>
    static float Run(LoopMap map, float x, int mids)
    {
        // Only Run appends to these two arrays, one entry each per call, so their indexes stay
        // paired; with 5 mids from 0 the run ends at 1.9775 + 9.925 = 11.9025.
        map.pointSpawnGroundStart = Add(map.pointSpawnGroundStart, Point(map, "Ground", x + 0.5f, Top - 0.5f));
        map.numbGroundMid = Add(map.numbGroundMid, mids);
        return x + 1.9775f + 1.985f * mids;
    }

    static void Coins(LoopMap map, params float[] xs)
    {
        // prefCoin is set to the same template on each call, and every x becomes a coin point 0.4
        // above the ground.
        map.prefCoin = ObjectPrefabs.Make("Coin");
        foreach (float x in xs)
        {
            map.pointSpawnCoin = Add(map.pointSpawnCoin, Point(map, "Coins", x, Top + 0.4f));
        }
    }

    /// <summary>One object at a point, through the piece's own field for that kind.</summary>
    static void Spawn(LoopMap map, string kind, float x, float y)
    {
        FieldInfo pref = typeof(LoopMap).GetField("pref" + kind);
        // The hanging light's point field is spelled pointSpawnHanginLight, so that name is
        // special-cased; a kind without matching pref and pointSpawn fields makes GetField return
        // null, and the lines below then throw.
        FieldInfo points = typeof(LoopMap).GetField(kind == "HangingLight" ? "pointSpawnHanginLight" : "pointSpawn" + kind);
        pref.SetValue(map, ObjectPrefabs.Make(kind));
        points.SetValue(map, Add((Transform[])points.GetValue(map), Point(map, kind, x, y)));
    }

    /// <summary>The trigger that deletes the piece once the camera has passed, and the end marker that spawns the next.</summary>
    static GameObject Close(LoopMap map, float end, bool marker)
    {
        // The ground collider covers the whole piece: centred at end / 2 and end wide, in the
        // 1-high band below Top.
        Box(Child("GroundCollider", map.transform, end / 2, Top - 0.5f), end, 1, true).gameObject.AddComponent<GroundCollider>();
        if (marker)
        {
            Mark<EndMap>(map.transform, "EndMap", end - Lead, 0, 0.2f, 2);
        }
        return map.gameObject;
    }

    static T Mark<T>(Transform parent, string name, float x, float y, float width, float height) where T : Component
    {
        GameObject mark = Child(name, parent, x, y);
        Box(mark, width, height, true);
        return mark.AddComponent<T>();
    }

    static Transform Point(LoopMap map, string name, float x, float y)
    {
        return Child(name, map.transform, x, y).transform;
    }

    static GameObject Place(GameObject prefab, Transform parent, float x, float y)
    {
        GameObject made = UnityEngine.Object.Instantiate(prefab);
        // Instantiate adds "(Clone)" to the name, so the template's name is put back; the parent
        // is set before the local position, so the position is relative to that parent.
        made.name = prefab.name;
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static GameObject Tile(string name, float width, float height)
    {
        GameObject tile = Host.Prefab(name);
        // Every tile gets tag and layer Ground and a solid box the size of its sprite.
        tile.tag = "Ground";
        tile.layer = LayerMask.NameToLayer("Ground");
        Sprite(tile, name, width, height);
        Box(tile, width, height, false);
        return tile;
    }

    static T[] Add<T>(T[] array, T item)
    {
        // Returns a new array with the item appended, so callers must store the result; a null
        // array would throw here, which Map prevents for the LoopMap fields.
        var list = new List<T>(array) { item };
        return list.ToArray();
    }
}
