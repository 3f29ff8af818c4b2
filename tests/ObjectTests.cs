/*
 * xUnit tests for individual Game objects. The constructor starts level 1, runs 0.1 s, and caches
 * the player, its Player component and the Canvas's CanvasController by tag. Dispose clears the
 * static game-over flag after each test. Put spawns an ObjectPrefabs prefab relative to the
 * player, PutInPiece parents one under a bare piece object, and Named lists scene objects by name.
 * Tests then advance frames or time and assert on bodies, transforms, HUD values, pooled coins,
 * bonus choice under a seeded Random, and effect lifetimes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObjectTests : IDisposable
{
    readonly GameObject player;
    readonly Player hero;
    readonly CanvasController canvas;

    public ObjectTests()
    {
        Example.Start("Game", 1);
        Host.Run(0.1f);
        player = GameObject.FindGameObjectWithTag("Player");
        hero = player.GetComponent<Player>();
        canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
    }

    public void Dispose()
    {
        CanvasController.isGameOverOrNext = false;
    }

    GameObject Put(string kind, float dx = 0f, float dy = 0f)
    {
        return Object.Instantiate(ObjectPrefabs.Make(kind), player.transform.position + new Vector3(dx, dy), Quaternion.identity);
    }

    /// <summary>As a map piece holds it: a child at local zero of a piece at the offset.</summary>
    GameObject PutInPiece(string kind, float dx)
    {
        GameObject piece = new GameObject("piece");
        piece.transform.position = player.transform.position + new Vector3(dx, 0f);
        GameObject made = Put(kind, dx);
        // Setting parent keeps the world position, which is what leaves the object at local zero.
        made.transform.parent = piece.transform;
        return made;
    }

    List<GameObject> Named(string name)
    {
        return Host.Objects().Where(g => g.name == name).ToList();
    }

    [Fact]
    public void BoxBreaksUnderAttackAndDropsABonus()
    {
        // At 0.3 to the right the box is within the horizontal attack's reach.
        GameObject box = Put("Box", 0.3f);
        Transform piece = box.transform.FindChild("piece1");
        Host.Run(0.1f);
        Assert.True(box != null);
        hero.AttackHorizontal();
        Assert.True(Host.RunUntil(() => box == null, 0.1f));
        // The attack detaches piece1, keeps it active, flings it rightwards and leaves exactly one
        // ItemBonus.
        Assert.True(piece.gameObject.activeInHierarchy && piece.parent == null);
        Assert.True(piece.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Single(Host.Objects(), g => g.tag == "ItemBonus");
        float turned = piece.eulerAngles.z;
        Host.Run(0.2f);
        // Modulo 360 because eulerAngles.z wraps: a piece at 340 is expected at 20 after turning
        // 40 degrees in 0.2 s.
        Assert.Equal((turned + 40f) % 360f, piece.eulerAngles.z, 3);
    }

    [Theory]
    [InlineData(9, 5, "ItemHealth")]
    [InlineData(9, 6, "ItemChicken")]
    [InlineData(9, 7, "ItemChicken")]
    [InlineData(9, 8, "ItemCoin")]
    [InlineData(10, 2, "ItemHealth")]
    [InlineData(10, 3, "ItemChicken")]
    [InlineData(10, 6, "ItemChicken")]
    [InlineData(10, 7, "ItemCoin")]
    public void BoxBonusFollowsLifeAndRoll(int life, int roll, string bonus)
    {
        // Finds a seed whose second draw, after one Range(0, 3), is Range(0, 10) == roll;
        // reseeding before CreateBonus lets it see that roll.
        int seed = 0;
        do
        {
            Host.Seed(++seed);
            UnityEngine.Random.Range(0, 3);
        }
        while (UnityEngine.Random.Range(0, 10) != roll);
        // With life 9, roll 5 gives health, 6–7 chicken and 8 coin; with life 10, roll 2 gives
        // health, 3–6 chicken and 7 coin.
        Host.Set(canvas, "life", life);
        // At 5 units the box is out of reach, so only the sent message makes it drop a bonus.
        GameObject box = Put("Box", 5f);
        Host.Frame();
        Host.Seed(seed);
        box.SendMessage("CreateBonus");
        Assert.Equal(bonus + "(Clone)", Host.Objects().Single(g => g.tag == "ItemBonus").name);
    }

    [Fact]
    public void CoinBoxThrowsTwentyPooledCoinsAndCreditsThem()
    {
        // The second box stays 8 units away until moved in, so the first break is seen alone.
        GameObject first = Put("BoxCoin", 0.3f), second = Put("BoxCoin", 8f);
        hero.AttackHorizontal();
        Assert.True(Host.RunUntil(() => first == null, 0.1f));
        // Breaking throws 20 active CoinInBox objects. The HUD reaches 20, then the coins fade
        // below half alpha and all deactivate.
        Assert.Equal(20, Named("CoinInBox(Clone)").Count(c => c.activeSelf));
        Assert.True(Host.RunUntil(() => canvas.txtCoin.text == "20", 1f));
        Assert.True(Host.RunUntil(() => Named("CoinInBox(Clone)").Any(c => c.activeSelf && c.GetComponent<SpriteRenderer>().color.a < 0.5f), 3f));
        Assert.True(Host.RunUntil(() => Named("CoinInBox(Clone)").All(c => !c.activeSelf), 3f));
        hero.AttackHorizontal();
        second.transform.position = player.transform.position + new Vector3(0.3f, 0f);
        Assert.True(Host.RunUntil(() => second == null, 0.1f));
        // The second break reuses the pool: still 20 objects, all active again, and the count
        // reaches 40.
        Assert.Equal(20, Named("CoinInBox(Clone)").Count(c => c.activeSelf));
        Assert.Equal(20, Named("CoinInBox(Clone)").Count);
        Assert.True(Host.RunUntil(() => canvas.txtCoin.text == "40", 1f));
    }

    [Theory]
    [InlineData("ItemHealth", 9, 0)]
    [InlineData("ItemCoin", 8, 20)]
    [InlineData("ItemChicken", 8, 10)]
    public void BonusItemSettlesAndIsCollected(string kind, int lifeAfter, int coins)
    {
        CameraController.stateMove = StateMove.Idle;
        // With the camera still and life at 8, the item falls until its body is kinematic with a
        // trigger collider, then is moved onto the player.
        Host.Set(canvas, "life", 8);
        GameObject item = Put(kind, 2f);
        Assert.True(Host.RunUntil(() => item.GetComponent<Rigidbody2D>().isKinematic, 3f));
        Assert.True(item.GetComponent<PolygonCollider2D>().isTrigger);
        item.transform.position = player.transform.position;
        Assert.True(Host.RunUntil(() => item == null, 0.1f));
        Assert.NotNull(Host.Find("BonusEffect(Clone)"));
        Host.Run(1f);
        // Health gives one life and sets isHugo, coin adds 20 coins, and chicken adds 10.
        Assert.Equal(lifeAfter, canvas.GetLife());
        Assert.Equal(coins, Host.Get<int>(canvas, "coin"));
        Assert.Equal(kind == "ItemHealth", hero.isHugo);
    }

    [Fact]
    public void JarLightAndTorchReactToTheHero()
    {
        GameObject jar = Put("Jar", 0.2f, 0.3f), light = Put("HangingLight", -0.2f, 0.3f), torch = Put("Torch", -0.2f);
        Rigidbody2D jarBody = jar.GetComponent<Rigidbody2D>(), lightBody = light.GetComponent<Rigidbody2D>();
        Host.Frame();
        // After one overlapping frame the torch is at 30 degrees and the light moves at (-2, 5)
        // with gravity 1.
        Assert.Equal(30f, torch.transform.eulerAngles.z);
        Assert.Equal(new Vector2(-2f, 5f), lightBody.velocity);
        Assert.Equal(1f, lightBody.gravityScale);
        Host.Frame();
        // The jar stays still until the horizontal attack gives it (6, 5) and a 5 degree tilt. The
        // light's collider later becomes a trigger.
        Assert.Equal(Vector2.zero, jarBody.velocity);
        hero.AttackHorizontal();
        Host.Frame();
        Assert.Equal(new Vector2(6f, 5f), jarBody.velocity);
        Assert.Equal(5f, jar.transform.eulerAngles.z);
        Assert.True(Host.RunUntil(() => light.GetComponent<Collider2D>().isTrigger, 3f));
    }

    [Fact]
    public void FinishDoorRisesTakesTheHeroInAndFinishesTheLevel()
    {
        Transform door = PutInPiece("DoorFinish", 1f).transform;
        // Within 2 s the hero runs with the door raised to local y 1–1.02, the camera idle and the
        // attack button hidden.
        Assert.True(Host.RunUntil(() => hero.stateRun == StateRun.RunToWard, 2f));
        Assert.InRange(door.localPosition.y, 1f, 1.02f);
        Assert.Equal(StateMove.Idle, CameraController.stateMove);
        Assert.False(canvas.btnAttackHor.gameObject.activeSelf);
        // The next-level panel then opens with the door at 1.2–1.215 and the player's material
        // named HidePlayer.
        Assert.True(Host.RunUntil(() => canvas.pNextLevel.activeSelf, 2f));
        Assert.InRange(door.localPosition.y, 1.2f, 1.215f);
        Assert.Equal("HidePlayer", player.GetComponent<SpriteRenderer>().material.name);
    }

    [Fact]
    public void DragonFliesBreaksItsDoorAndLeaves()
    {
        GameObject door = Host.Objects().First(g => g.GetComponent<Door1Break>() != null);
        GameObject dragon = ObjectPrefabs.Dragon(player, door), thumb = Host.Find("thumb"), mid = Host.Find("mid");
        // Once thumb is active, the dragon sits at mid, the door shows doorBreak, the hero runs
        // and the camera moves Front.
        Assert.True(Host.RunUntil(() => thumb.activeSelf, 1.5f));
        Assert.Equal(mid.transform.position, dragon.transform.position);
        Assert.Same(door.GetComponent<Door1Break>().doorBreak, door.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(StateRun.RunToWard, hero.stateRun);
        Assert.Equal(StateMove.Front, CameraController.stateMove);
        // Within 2 s the dragon and its mid, start and end markers are destroyed.
        Assert.True(Host.RunUntil(() => dragon == null, 2f));
        Assert.True(mid == null && Host.Find("start") == null && Host.Find("end") == null);
    }

    [Fact]
    public void DoorPieceSettlesOnTheFloor()
    {
        Object.Instantiate(ObjectPrefabs.Make("PieceFloor"), new Vector3(50f, 0f), Quaternion.identity);
        GameObject piece = Object.Instantiate(ObjectPrefabs.Make("DoorPiece"), new Vector3(50f, 1f), Quaternion.identity);
        // Dropped 1 unit above a floor placed at x 50, the piece raises dust while still dynamic,
        // and 0.6 s later it is kinematic with its collider off.
        Assert.True(Host.RunUntil(() => Host.Find("DustEffect(Clone)") != null, 1f));
        Assert.False(piece.GetComponent<Rigidbody2D>().isKinematic);
        Host.Run(0.6f);
        Assert.True(piece.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(piece.GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void EarthquakeShakesThenRests()
    {
        GameObject quake = PutInPiece("Earthquake", 3f);
        Transform soldier = quake.transform.FindChild("soldier");
        Vector3 rest = soldier.localPosition;
        // At 0.5 s the soldier is off its rest and the quake is offset from its piece by at most
        // 0.1; by 1.5 s both are back exactly.
        Host.Run(0.5f);
        Assert.NotEqual(rest, soldier.localPosition);
        Assert.InRange(quake.transform.localPosition.magnitude, 1e-6f, 0.1f);
        Host.Run(1f);
        Assert.Equal(rest, soldier.localPosition);
        Assert.Equal(Vector3.zero, quake.transform.localPosition);
    }

    [Fact]
    public void SmokeMovesAheadOfTheCamera()
    {
        Transform smoke = Put("MovingSmoke", 0f, 2f).transform;
        float y = smoke.position.y;
        Camera view = Camera.main;
        var seen = new HashSet<float>();
        for (int i = 0; i < 5; i++)
        {
            Host.Frame();
            // half is the camera's half width in world units (aspect × orthographicSize). The
            // smoke must stay one to two half widths ahead of the camera centre, keep its y, and
            // change that gap over five frames.
            float ahead = smoke.position.x - view.transform.position.x, half = view.aspect * view.orthographicSize;
            Assert.InRange(ahead, half - 0.05f, 2 * half + 0.05f);
            Assert.Equal(y, smoke.position.y);
            seen.Add(ahead);
        }
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void RevivalReturnsTheHeroToItsCheckpoint()
    {
        // Spawned on the player, Revival disables it at its checkPoint at once; the player is back
        // within 1.1 s with 9 lives.
        Vector3 checkPoint = Put("Revival").transform.FindChild("checkPoint").position;
        Host.Frame();
        Assert.False(player.activeSelf);
        Assert.Equal(checkPoint, player.transform.position);
        Assert.True(Host.RunUntil(() => player.activeSelf, 1.1f));
        Assert.Equal(9, canvas.GetLife());
    }

    [Fact]
    public void DecorationPicksOneOfItsSprites()
    {
        Sprite[] choices = ObjectPrefabs.Make("Decorate").GetComponent<Decorate>().decorates;
        // Seed 3 makes the picks repeatable; all eight sprites must come from decorates and not
        // all be the same.
        Host.Seed(3);
        List<Sprite> picked = Enumerable.Range(0, 8).Select(i => Put("Decorate", i).GetComponent<SpriteRenderer>().sprite).ToList();
        Assert.All(picked, s => Assert.Contains(s, choices));
        Assert.True(picked.Distinct().Count() > 1);
    }

    [Theory]
    [InlineData("Burst", 0.5f, false)]
    [InlineData("CoinExplosion", 1f, false)]
    [InlineData("BonusEffect", 1f, false)]
    [InlineData("StarEffect", 1f, true)]
    public void EffectEndsItselfOnceItsParticlesStop(string kind, float life, bool kept)
    {
        GameObject effect = Put(kind);
        // Each effect is still active 0.1 s before its life ends. After 0.5 s more, only
        // StarEffect remains, and it is inactive.
        Host.Run(life - 0.1f);
        Assert.True(effect != null && effect.activeSelf);
        Host.Run(0.6f);
        Assert.Equal(kept, effect != null);
        Assert.False(effect.activeSelf && kept);
    }

    [Fact]
    public void EffectsTurnAsTheirScriptsSay()
    {
        // Seeds 5, discards one float draw and keeps the next as the expected CoinExplosion y
        // angle. Reseeding 5 before spawning replays those draws.
        Host.Seed(5);
        UnityEngine.Random.Range(0f, 0f);
        float direction = UnityEngine.Random.Range(0f, 360f);
        Host.Seed(5);
        GameObject coins = Put("CoinExplosion"), star = Put("StarEffect"), bonus = Put("BonusEffect");
        Transform spark = bonus.transform.FindChild("spark");
        Vector3 sparkAt = spark.position;
        Host.Run(0.2f);
        // After 0.2 s the star is at z 20 and the bonus at y 8. Its spark has moved but stays 0.3
        // from the bonus centre.
        Assert.Equal(direction, coins.transform.eulerAngles.y, 3);
        Assert.Equal(20f, star.transform.eulerAngles.z, 3);
        Assert.Equal(8f, bonus.transform.eulerAngles.y, 3);
        Assert.NotEqual(sparkAt, spark.position);
        Assert.Equal(0.3f, (spark.position - bonus.transform.position).magnitude, 3);
    }
}
