/*
 * xUnit tests that drive the Game scene through the Host and Example helpers. Each test starts a
 * level, advances simulated time by frames or seconds, and acts on the scene with clicks, key
 * presses, messages or spawned triggers. It then asserts on the camera, player, HUD, map pieces,
 * preferences and the score server. The static lookups are expression-bodied, so they call
 * Host.Find on every access and see the current scene after a reload. The constructor clears the
 * static CanvasController.isGameOverOrNext because xUnit builds a new instance per test, while a
 * static keeps its value between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        CanvasController.isGameOverOrNext = false;
    }

    static CanvasController Hud => Host.Find("Canvas").GetComponent<CanvasController>();

    static Player Hero => Host.Find("Player").GetComponent<Player>();

    static Transform Cam => Host.Find("Main Camera").transform;

    static T Of<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>
    /// Reads the Text component on the panel's child with the given name; the game over and next
    /// level panels show their scores this way.
    /// </summary>
    static string Text(GameObject panel, string child) => panel.transform.FindChild(child).GetComponent<Text>().text;

    /// <summary>
    /// Returns the text of a WWW request to the url; the score tests use it both to seed a score on
    /// the server and to read one back.
    /// </summary>
    static string Server(string url) => new WWW(url).text;

    /// <summary>
    /// Fills Global.id into the url_get format and appends this device's unique identifier, so the
    /// reply is the score stored for the running device.
    /// </summary>
    static string ServerScore() => Server(string.Format(Global.url_get, Global.id) + SystemInfo.deviceUniqueIdentifier);

    static void Play(int level, float seconds)
    {
        Example.Start("Game", level);
        Host.Run(seconds);
    }

    /// <summary>
    /// Ten calls take the HUD from its full ten lives to game over in the tests below.
    /// </summary>
    static void Die(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Hud.PlayerDie();
        }
    }

    /// <summary>A trigger with the tag, put on the player for a frame.</summary>
    static void Touch(Player hero, string tag)
    {
        // The object is left in the scene; the single Host.Frame lets the physics step report the
        // trigger overlap to the player before the caller asserts.
        GameObject thing = new GameObject(tag) { tag = tag };
        thing.AddComponent<BoxCollider2D>().isTrigger = true;
        thing.transform.position = hero.transform.position;
        Host.Frame();
    }

    /// <summary>Holds the camera still and sweeps it right to x, as a run would.</summary>
    static void Sweep(float x)
    {
        // Setting Idle first stops CameraController moving the camera itself, so only the 0.1 step
        // per frame advances it; from x = 0, Sweep(1) runs ten frames.
        CameraController.stateMove = StateMove.Idle;
        while (Cam.position.x < x)
        {
            Cam.position += new Vector3(0.1f, 0);
            Host.Frame();
        }
    }

    [Fact]
    public void G1_CameraPansLeftThenBreaksTheDoorStartsTheRunAndFollowsThePlayer()
    {
        // One second in, the intro pan has the camera at x about -1 (one decimal), its AudioSource
        // has played once, and the attack button is not yet clickable.
        Play(1, 1);
        Assert.Equal(-1, Cam.position.x, 1);
        Assert.Equal(1, Of<AudioSource>("Main Camera").plays);
        Assert.False(Host.Click("btnAttackHor"));
        // After another 0.7 s the door shows its broken sprite with its first child enabled, the
        // player runs with attack state 4, and clicks now work.
        Host.Run(0.7f);
        Assert.Equal("doorBroken", Of<SpriteRenderer>("Door").sprite.name);
        Assert.True(Host.Find("Door").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal((StateRun.RunToWard, 4), (Hero.stateRun, Hero.GetStateAttack()));
        Assert.True(Host.Click("btnAttackHor"));
        Host.Run(2);
        // After two seconds of running, the camera leads the player by 3 to 4.5 units.
        Assert.InRange(Cam.position.x - Hero.transform.position.x, 3, 4.5f);
        // A Jar spawned 8 units behind the camera must be gone after one frame; the check uses
        // Unity's overloaded == null because a destroyed object is not a C# null.
        GameObject jar = UnityEngine.Object.Instantiate(ObjectPrefabs.Make("Jar"), Cam.position + new Vector3(-8, 0, 10), Quaternion.identity);
        Host.Frame();
        Assert.True(jar == null);
    }

    [Fact]
    public void G1_TheBrokenDoorsPiecesLandWithDustOnTheStartMapsFloorAndStayThereEvenAtTheFastestThrow()
    {
        Example.Start("Game", 1);
        GameObject[] pieces = Host.Find("Door").GetComponent<Door1Break>().pieces;
        Assert.True(Host.RunUntil(() => pieces[0].activeSelf, 2));
        Rigidbody2D[] bodies = pieces.Select(p => p.GetComponent<Rigidbody2D>()).ToArray();
        // Every piece is thrown at (6, 6) once the first one shows. The test then requires dust
        // and all bodies turned kinematic.
        Array.ForEach(bodies, body => body.velocity = new Vector2(6, 6));
        Assert.True(Host.RunUntil(() => Host.Find("DustEffect(Clone)") != null, 2));
        Assert.True(Host.RunUntil(() => bodies.All(body => body.isKinematic), 3));
        Vector3[] landed = pieces.Select(p => p.transform.position).ToArray();
        Host.Run(1);
        // Assert.Equal compares the Vector3 values exactly, so any drift in the second after
        // landing fails the test.
        Assert.Equal(landed, pieces.Select(p => p.transform.position));
    }

    [Fact]
    public void G2_PlayerRunsOnTheGroundPicksUpCoinsJumpsBurstsOnLandingAndDiesInFire()
    {
        // At 2.6 s the player is on the ground between x -4 and -3.6, has 6 coins, and a
        // CoinExplosion is still in the scene.
        Play(1, 2.6f);
        Player hero = Hero;
        Assert.True(hero.IsGround());
        Assert.InRange(hero.transform.position.x, -4, -3.6f);
        Assert.Equal("6", Hud.txtCoin.text);
        Assert.NotNull(Host.Find("CoinExplosion(Clone)"));
        // The vertical attack lifts the player: airborne after 0.3 s, then landing within 2 s with
        // attack state 0 and a Burst spawned.
        Assert.True(Host.Click("btnAttackVer"));
        Host.Run(0.3f);
        Assert.False(hero.IsGround());
        Assert.True(Host.RunUntil(() => hero.IsGround(), 2));
        Assert.Equal(0, hero.GetStateAttack());
        Assert.NotNull(Host.Find("Burst(Clone)"));
        // Touching a Fire trigger costs one of the ten lives.
        Touch(hero, "Fire");
        Assert.Equal(9, Hud.GetLife());
    }

    [Fact]
    public void G3_HudShowsTheLevelCountsCoinsPausesOnEscapeAndFreezesIntoGameOverAtNoLife()
    {
        Play(3, 0.1f);
        CanvasController hud = Hud;
        Assert.Equal("Level 3", hud.txtLevel.text);
        // AddCoin with no argument adds one. The test lets 1 s pass after AddCoin(20) before
        // reading 1 + 20 = 21.
        hud.AddCoin();
        Assert.Equal("1", hud.txtCoin.text);
        hud.AddCoin(20);
        Host.Run(1);
        Assert.Equal("21", hud.txtCoin.text);
        // Escape shows the pause and fade panels, sets timeScale to 0 and stores sound 0; Continue
        // restores time after 0.5 s.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(hud.pPause.activeSelf && hud.pFade.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Host.Click("Continue");
        Host.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        // Ten deaths freeze time and show game over, with the 21 coins as the score.
        Die(10);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.pGamOver.activeSelf && hud.pFade.activeSelf);
        Assert.Equal("Your score : 21", Text(hud.pGamOver, "txtScore"));
        // Escape during game over must not open the pause panel.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(hud.pPause.activeSelf);
    }

    [Theory]
    [InlineData("Continue", 2, false)]
    [InlineData("Retry", 2, true)]
    [InlineData("Menu", 0, true)]
    public void G4_PauseButtonsActAfterThePanelsAnimation(string button, int scene, bool reloaded)
    {
        Play(1, 0.1f);
        Player before = Hero;
        // Escape is pressed in two separate frames before the click. The button must still be
        // clickable, with pPause in its Out state.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.Click(button));
        Assert.Equal("Out", Of<Animator>("pPause").state);
        // After 0.5 s, time and sound are restored and the scene index is 2 for Continue and Retry
        // and 0 for Menu; the old Player is destroyed only when the scene reloaded.
        Host.Run(0.5f);
        Assert.Equal((1f, 1, scene), (Time.timeScale, PlayerPrefs.GetInt("sound"), Application.loadedLevel));
        Assert.Equal(reloaded, before == null);
    }

    [Fact]
    public void AMessageToTheInactivePauseDoesNotUnfreezeTheGameOver()
    {
        Play(1, 0.1f);
        Die(10);
        // AfterAnimation is sent straight to pPause while game over is showing, and time must stay
        // frozen.
        Host.Find("pPause").SendMessage("AfterAnimation");
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Hud.pGamOver.activeSelf);
    }

    [Fact]
    public void G6_TheStarsEffectsTurnThenHideWhenTheNextLevelPanelOpens()
    {
        Play(1, 0.1f);
        // The star's first child effect is active at once, has turned about z after 0.5 s, and
        // disables itself within another second.
        Hud.SendMessage("FinishGame");
        GameObject effect = Hud.pNextLevel.transform.FindChild("Star1").GetChild(0).gameObject;
        Assert.True(effect.activeInHierarchy);
        Host.Run(0.5f);
        Assert.NotEqual(0f, effect.transform.localEulerAngles.z);
        Assert.True(Host.RunUntil(() => !effect.activeSelf, 1));
    }

    [Theory]
    [InlineData("Retry", 2)]
    [InlineData("Menu", 0)]
    public void G5_GameOverButtonsReloadOrLeaveWithTimeRunning(string button, int scene)
    {
        // Either button must restore timeScale to 1 and clear the static isGameOverOrNext flag,
        // besides reloading or leaving.
        Play(2, 0.1f);
        Die(10);
        Player before = Hero;
        Assert.True(Host.Click(button));
        Host.Run(0.5f);
        Assert.True(before == null);
        Assert.Equal((1f, false, scene), (Time.timeScale, CanvasController.isGameOverOrNext, Application.loadedLevel));
    }

    [Fact]
    public void G6_NextLevelPanelUnlocksTheNextLevelAndNextPlaysIt()
    {
        Play(1, 0.1f);
        // With no coins the score reads 0. Next stores UNLOCK_LEVEL 1, shows Level 2 and spawns
        // Start1 within 0.5 s.
        Hud.SendMessage("FinishGame");
        Assert.True(Hud.pNextLevel.activeSelf);
        Assert.Equal("Your score : 0", Text(Hud.pNextLevel, "txtScore"));
        Assert.True(Host.Click("Next"));
        Host.Run(0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt(GamePreferences.UNLOCK_LEVEL));
        Assert.Equal("Level 2", Hud.txtLevel.text);
        Assert.NotNull(Host.Find("Start1(Clone)"));
    }

    [Theory]
    [InlineData(1, "Start0", "Map0_0")]
    [InlineData(6, "Start1", "Map5_0")]
    [InlineData(28, "Start3", "Map3_0")]
    public void G7_StartMapByLevelThenTheLevelsFirstPieceAtTheStartMapsEndMarker(int level, string start, string first)
    {
        // Levels 1, 6 and 28 start on Start0, Start1 and Start3. The level's first piece is absent
        // right after start and present 1 s later.
        Play(level, 0.1f);
        Assert.NotNull(Host.Find(start + "(Clone)"));
        Assert.Null(Host.Find(first + "(Clone)"));
        Host.Run(1);
        Assert.NotNull(Host.Find(first + "(Clone)"));
    }

    [Fact]
    public void G7_EachEndMarkerSpawnsOnePieceAndPassedPiecesAreDeleted()
    {
        Play(1, 3);
        // Counts the scene objects that carry a LoopMap component.
        Func<int> pieces = () => Host.Objects().Count(g => g.GetComponent<LoopMap>() != null);
        Assert.Equal(2, pieces());
        CameraController.stateMove = StateMove.Idle;
        Sweep(1);
        Assert.Equal(2, pieces());
        // Sweeping to x 1 adds no piece; jumping to x 18 then deletes Start0. The second frame is
        // needed because Unity's Destroy takes effect at the end of a frame.
        Cam.position = new Vector3(18, 0, -10);
        Host.Frame();
        Host.Frame();
        Assert.Null(Host.Find("Start0(Clone)"));
        Assert.Equal(1, pieces());
    }

    [Fact]
    public void G7_APlayerFallingIntoAGapIsRevivedAtTheCheckpointAndLosesALife()
    {
        Play(3, 0.1f);
        CameraController.stateMove = StateMove.Idle;
        // The camera is held still, the second loopMapLevel2 piece is spawned, and the running
        // hero is placed 3 units into it, 0.6 above GameScene.Top.
        GameObject piece = UnityEngine.Object.Instantiate(Of<ManagerLoopMap>("ManagerLoopMap").loopMapLevel2[1]);
        Host.Frame();
        Player hero = Hero;
        hero.SetStateRun(StateRun.RunToWard);
        hero.transform.position = piece.transform.position + new Vector3(3, GameScene.Top + 0.6f);
        // Within 2 s the hero loses one life, is disabled and sits on the piece's checkPoint; 1.1
        // s later it is active again.
        Assert.True(Host.RunUntil(() => Hud.GetLife() == 9, 2));
        Assert.False(hero.gameObject.activeSelf);
        Assert.Equal(piece.transform.FindChild("checkPoint").position, hero.transform.position);
        Host.Run(1.1f);
        Assert.True(hero.gameObject.activeSelf);
    }

    [Fact]
    public void G8_BossGroundExtendsOnlyWhileTheBossLivesAndLevel4Piece8FollowsItsEnd()
    {
        Play(5, 0.1f);
        // Level 5 uses loopMapLevel4. Piece 7 is spawned and mapCurrent set to 7 so the manager
        // treats it as the current piece.
        ManagerLoopMap manager = Of<ManagerLoopMap>("ManagerLoopMap");
        GameObject arena = UnityEngine.Object.Instantiate(manager.loopMapLevel4[7]);
        Host.Set(manager, "mapCurrent", 7);
        Host.Frame();
        float x = arena.transform.position.x, mid = 1.985f;
        Cam.position = new Vector3(x + 7, 0, -10);
        Sweep(x + 16);
        // While Boss3 lives, the sweep leaves offsizeOfMapLoopBoss at 3 × mid and moves EndMap
        // right by the same amount, to x + 23.81 − GameScene.Lead + 3 × mid.
        Assert.Equal(3 * mid, ManagerLoopMap.offsizeOfMapLoopBoss, 3);
        Assert.Equal(x + 23.81f - GameScene.Lead + 3 * mid, arena.transform.FindChild("EndMap").position.x, 2);
        UnityEngine.Object.Destroy(Host.Find("Boss3(Clone)"));
        // With the boss destroyed, a further sweep to x + 20 leaves the offset unchanged, and
        // Map4_8 spawns at its prefab x plus that offset.
        Sweep(x + 20);
        Assert.Equal(3 * mid, ManagerLoopMap.offsizeOfMapLoopBoss, 3);
        Assert.Equal(manager.loopMapLevel4[8].transform.position.x + 3 * mid, Host.Find("Map4_8(Clone)").transform.position.x, 3);
    }

    [Theory]
    [InlineData(1, "bg0", null)]
    [InlineData(3, "bg2", "bgFinal3")]
    [InlineData(4, "bg3", "bgFinal4")]
    public void G9_BackgroundLaysThreeTilesOfTheSetAndMovesAPassedOneToTheRightEnd(int level, string set, string final)
    {
        Play(level, 0.02f);
        // After 0.02 s exactly three tiles of the level's background set exist.
        List<GameObject> tiles = Host.Objects().Where(g => g.name == set + "(Clone)").ToList();
        Assert.Equal(3, tiles.Count);
        // When final is null both sides are false; otherwise the final background must exist and
        // be parented to the camera.
        Assert.Equal(final != null, final != null && Host.Find(final + "(Clone)").transform.parent == Cam);
        CameraController.stateMove = StateMove.Idle;
        // Moving the camera to x 6.3 makes the first tile pass, and one frame later it must sit at
        // x 17.8.
        Cam.position = new Vector3(6.3f, 0, -10);
        Host.Frame();
        Assert.Equal(17.8f, tiles[0].transform.position.x, 3);
        if (set == "bg3")
        {
            // Tiles of bg3 also rescale their tree child.
            Assert.NotEqual(Vector3.one, tiles[0].transform.FindChild("tree").localScale);
        }
    }

    [Theory]
    [InlineData(1, 4, "heartHalf")]
    [InlineData(2, 4, "heartEmpty")]
    [InlineData(3, 3, "heartHalf")]
    public void HeartsShowHalfLivesAndHealthRefillsThemUpToTen(int deaths, int heart, string sprite)
    {
        // Each death removes half a heart from the right: one death halves heart 4, two empty it,
        // three halve heart 3.
        Play(1, 0.1f);
        Die(deaths);
        Assert.Equal(sprite, Hud.hearts[heart].sprite.name);
        // Deaths + 2 AddHealth calls are more than the lost lives, yet life reads 10 and the heart
        // is full again.
        for (int i = 0; i < deaths + 2; i++)
        {
            Hud.AddHealth();
        }
        Assert.Equal((10, "heartFull"), (Hud.GetLife(), Hud.hearts[heart].sprite.name));
    }

    [Fact]
    public void AttacksAlternateOneTwoVerticalAndThreeFourHorizontal()
    {
        // At 1.7 s the state is 4. Ver steps 4→1→2, Hor steps 2→3→4, and Ver wraps from 4 back to
        // 1.
        Play(1, 1.7f);
        var seen = new List<int> { Hero.GetStateAttack() };
        foreach (string button in new[] { "btnAttackVer", "btnAttackVer", "btnAttackHor", "btnAttackHor", "btnAttackVer" })
        {
            Host.Click(button);
            seen.Add(Hero.GetStateAttack());
        }
        Assert.Equal(new[] { 4, 1, 2, 3, 4, 1 }, seen);
    }

    [Theory]
    [InlineData(3, 5, true)]
    [InlineData(30, 5, false)]
    public void BestScoreIsSavedAndSentOnlyWhenBeaten(int best, int coins, bool beaten)
    {
        Play(1, 0.1f);
        // Stores the level's best score, seeds the server with 777 for name x on this device, and
        // sets the email and name prefs.
        PlayerPrefs.SetInt("COINL0", best);
        Server(string.Format(Global.url_up, 777, "x", SystemInfo.deviceUniqueIdentifier, "", Global.id));
        PlayerPrefs.SetString(Global._pf_email, "a@b");
        PlayerPrefs.SetString(Global._pf_name, "Ann");
        for (int i = 0; i < coins; i++)
        {
            Hud.AddCoin();
        }
        // At game over the stored and shown best is max(best, coins), for example 5 for best 3 and
        // 5 coins. Only then does the server return 5 instead of 777.
        Die(10);
        Host.Frame();
        Assert.Equal(Math.Max(best, coins), PlayerPrefs.GetInt("COINL0"));
        Assert.Equal("Your Best Score : " + Math.Max(best, coins), Text(Hud.pGamOver, "txtBestScore"));
        Assert.Equal(beaten ? coins.ToString() : "777", ServerScore());
        // Pages 1 to 9 of the top list are joined, so the row is found wherever it ranks.
        string board = string.Concat(Enumerable.Range(1, 9).Select(page => Server(string.Format(Global.url_top, Global.id) + page)));
        Assert.Contains(beaten ? "<name>Ann</name><score>5</score><email>a@b</email>" : "<name>x</name><score>777</score>", board);
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(4, 2)]
    [InlineData(6, 1)]
    [InlineData(9, 0)]
    public void StarsTurnYellowByTheLivesLeftAtTheFinish(int deaths, int stars)
    {
        // Lives left 10, 6, 4 and 1 give 3, 2, 1 and 0 yellow stars; LIFEL0 must hold 10 − deaths.
        Play(1, 0.1f);
        Die(deaths);
        Hud.FinishGame();
        Host.Run(0.3f);
        Assert.Equal(stars, Enumerable.Range(1, 3).Count(i => Hud.pNextLevel.transform.FindChild("Star" + i).GetComponent<Image>().sprite == Hud.starYellow));
        Assert.Equal(10 - deaths, PlayerPrefs.GetInt("LIFEL0"));
    }
}
