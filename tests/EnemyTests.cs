/*
 * Tests, with xUnit, how the level-1 enemies deal with the player. The constructor starts the Game
 * scene at level 1 with a fixed seed, finds the player and the HUD, and clears the coins. Each
 * test then places an enemy with Spawn and drives frames through Host.Run, Host.Frame and
 * Host.RunUntil. The asserts check whether the enemy survives, the HUD's life and coin count, the
 * player's run state, and the animator parameters, pieces and sounds that are left. Life starts at
 * 10, so 9 means one hit taken.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so hero and hud always come from the scene this
    /// constructor has just started.
    /// </summary>
    readonly Player hero;
    readonly CanvasController hud;

    /// <summary>Level 1 during the intro: the player stands idle on the ground; the start's coins are cleared away.</summary>
    public EnemyTests()
    {
        Example.Start("Game", 1);
        Host.Seed(3);
        Host.Run(0.1f);
        hero = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        hud = GameObject.FindGameObjectWithTag("Canvas").GetComponent<CanvasController>();
        // Removing the level's coins keeps pickups out of the HUD counts that the tests compare.
        // One frame is then run so that the destroyed coins are gone before a test begins.
        Host.Objects().Where(g => g.tag == "Coin").ToList().ForEach(Object.Destroy);
        Host.Frame();
    }

    /// <summary>The prefab made standing on the ground (or higher up), gap to the right of the player.</summary>
    GameObject Spawn(string kind, float gap, float up = 0)
    {
        // The enemy's centre goes half its sprite width beyond gap past the player's right edge,
        // and half its height plus up above his feet. With max.x at 1, gap 0.05 and a sprite 0.6
        // wide, x is 1.35, so a centred sprite starts 0.05 past him. A negative gap makes them
        // overlap.
        Bounds player = hero.GetComponent<BoxCollider2D>().bounds;
        Vector2 size = EnemyPrefabs.Make(kind).GetComponent<SpriteRenderer>().sprite.size;
        return Object.Instantiate(EnemyPrefabs.Make(kind), new Vector3(player.max.x + gap + size.x / 2, player.min.y + size.y / 2 + up), Quaternion.identity);
    }

    /// <summary>The coins once a count-up (about 0.8 s) is over.</summary>
    int Coins()
    {
        // One second of frames outlasts the count-up, so the value read is final. Anything a test
        // wants counted must therefore happen before this call.
        Host.Run(1);
        return Host.Get<int>(hud, "coin");
    }

    void Lift(float up)
    {
        // Moves the player straight up in world space, either to make him airborne or to put him
        // above an enemy he should fall onto.
        hero.transform.position += new Vector3(0, up);
    }

    [Fact]
    public void E1_SpiderDiesToAnAttackThrowingItsPiecesAndCoins()
    {
        // Attacking first means the spider, placed 0.05 away, touches an attacking player.
        hero.AttackHorizontal();
        GameObject spider = Spawn("Spider", 0.05f);
        Assert.True(Host.RunUntil(() => spider == null, 1));
        GameObject piece = Host.Find("SpiderPiece1");
        // The piece leaves the spider's hierarchy and flies upward. The player keeps running
        // forward instead of being knocked back.
        Assert.True(piece.activeSelf && piece.transform.parent == null && piece.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(StateRun.RunToWard, hero.stateRun);
        Assert.Equal(2, Coins());
    }

    [Fact]
    public void E2_SoldierStopsThePlayerWhoseLifeItsAttackEventTakes()
    {
        GameObject soldier = Spawn("Soldier", 0.2f);
        // The player runs into the soldier 0.2 ahead and must halt before the soldier's attack
        // takes his life and knocks him back low.
        hero.SetStateRun(StateRun.RunToWard);
        Assert.True(Host.RunUntil(() => hero.stateRun == StateRun.Idle, 1));
        Assert.Equal("Attack", soldier.GetComponent<Animator>().state);
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 1));
        Assert.Equal(StateRun.RunBackLow, hero.stateRun);
        Assert.Equal(1, soldier.GetComponent<Animator>().plays);
    }

    [Fact]
    public void E3_GhostThrowsAndReusesItsBoomerangAndIsPushedBackByAnIdlePlayer()
    {
        CameraController.stateMove = StateMove.Idle;
        GameObject ghost = Spawn("Ghost", 3, 0.2f);
        Assert.True(Host.RunUntil(() => Host.Find("Boomerang(Clone)") != null, 1));
        GameObject boomerang = Host.Find("Boomerang(Clone)");
        // Hiding the boomerang, waiting for it to come back, and then finding a single clone shows
        // that the ghost reuses the same object rather than making another.
        boomerang.SetActive(false);
        Assert.True(Host.RunUntil(() => boomerang.activeSelf, 1.1f));
        Assert.Single(Host.Objects(), g => g.name == "Boomerang(Clone)");
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 1));
        // Placed onto the idle player, the ghost must be moving right, away from him, after two
        // 0.02 s frames.
        ghost.transform.position = hero.transform.position;
        Host.Run(0.04f);
        Assert.True(ghost.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void E4_YellowBatShootsOnEveryThirdFlapReusingItsBall()
    {
        Spawn("BatYellow", 5, 0.5f);
        Assert.True(Host.RunUntil(() => Host.Find("BallBat(Clone)") != null, 0.4f));
        GameObject ball = Host.Find("BallBat(Clone)");
        // Once the ball is hidden, it stays off for a full second and then returns within 0.4 s.
        // The single clone shows that the bat reuses it.
        ball.SetActive(false);
        Host.Run(1);
        Assert.False(ball.activeSelf);
        Assert.True(Host.RunUntil(() => ball.activeSelf, 0.4f));
        Assert.Single(Host.Objects(), g => g.name == "BallBat(Clone)");
        Assert.True(Host.RunUntil(() => !ball.activeSelf, 1.2f));
        Assert.Equal(9, hud.GetLife());
    }

    [Fact]
    public void E4_EagleDropsItsSkullNearThePlayerAndABonusWhenTouched()
    {
        GameObject eagle = Spawn("Eagle", 1, 1.4f);
        GameObject skull = eagle.transform.FindChild("BrownSkull").gameObject;
        // The skull child is let go, losing its parent, and then starts falling within 0.1 s.
        Assert.True(Host.RunUntil(() => skull.transform.parent == null, 1));
        Assert.True(Host.RunUntil(() => skull.GetComponent<Rigidbody2D>().velocity.y < 0, 0.1f));
        // Moving the eagle onto the player kills it in one frame. A destroyed object compares
        // equal to null, and the eagle leaves a bonus item and its pieces behind.
        eagle.transform.position = hero.transform.position;
        Host.Frame();
        Assert.True(eagle == null);
        Assert.Contains(Host.Objects(), g => g.tag == "ItemBonus");
        Assert.True(Host.Find("EaglePiece1").activeSelf);
    }

    [Fact]
    public void E5_BigEyeExplodesOnAnIdlePlayerTakingALife()
    {
        GameObject bigEye = Spawn("BigEye", 0.05f);
        // The big eye dies on touching the idle player. Its explosion stays detached and sounds
        // once, the player loses a life and is knocked back high, and six coins are still counted.
        Assert.True(Host.RunUntil(() => bigEye == null, 1));
        GameObject explosion = Host.Find("Explosion");
        Assert.True(explosion.activeSelf && explosion.transform.parent == null);
        Assert.Equal(1, explosion.GetComponent<AudioSource>().plays);
        Assert.Equal(9, hud.GetLife());
        Assert.Equal(StateRun.RunBackHigh, hero.stateRun);
        Assert.Equal(6, Coins());
    }

    [Fact]
    public void E6_DeadGirlDiesWhenJumpedOnWithHerDeathSound()
    {
        // Lifting the player 1.05 and spawning 1.05 lower keeps the girl on the ground,
        // overlapping him by 0.5 in x, so he comes down onto her.
        Lift(1.05f);
        GameObject girl = Spawn("DeadGirl", -0.5f, -1.05f);
        Assert.True(Host.RunUntil(() => girl == null, 1));
        // The girl's death sound is the player's sixth AudioSource, at index 5.
        AudioSource sound = hero.GetComponents<AudioSource>()[5];
        Assert.Equal("deadGirlDie", sound.clip.name);
        Assert.Equal(1, sound.plays);
        Assert.Equal(7, Coins());
    }

    [Fact]
    public void E7_DeadManStopsAndStaysDeadWithItsSecondSound()
    {
        hero.AttackHorizontal();
        GameObject man = Spawn("DeadMan", 0.05f);
        Assert.True(Host.RunUntil(() => man.GetComponent<Animator>().parameters.ContainsKey("die"), 1));
        Assert.Equal(1, man.GetComponents<AudioSource>()[1].plays);
        Assert.Equal(8, Coins());
        // The dead man is not destroyed. He stays, with die among the animator parameters and zero
        // velocity.
        Assert.True(man != null && man.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    [Fact]
    public void E7_DeadManKilledByAMovingJarStaysPutAndHarmless()
    {
        GameObject man = Spawn("DeadMan", 3);
        Object.Instantiate(ObjectPrefabs.Make("Jar"), man.transform.position, Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
        Assert.True(Host.RunUntil(() => man.GetComponent<Animator>().parameters.ContainsKey("die"), 0.2f));
        // After dying, the dead man must not move: his x is checked to 3 decimals over 0.5 s.
        Vector3 dead = man.transform.position;
        Host.Run(0.5f);
        Assert.Equal(dead.x, man.transform.position.x, 3);
        // He is moved onto the player before Coins runs its second of frames, so a harmful touch
        // would show as a lost life. A life of 10 shows there was none.
        man.transform.position = hero.transform.position;
        Assert.Equal(8, Coins());
        Assert.Equal(10, hud.GetLife());
    }

    [Fact]
    public void E8_DinosaurWakesWithinSixAndAHalfAndThrowsItsPiecesRight()
    {
        // At a 5.7 gap the dinosaur stays still. Moved 0.2 closer, it is walking left by the next
        // frame.
        GameObject dino = Spawn("Dinosaur", 5.7f);
        Host.Run(0.1f);
        Assert.Equal(0, dino.GetComponent<Rigidbody2D>().velocity.x);
        dino.transform.position += Vector3.left * 0.2f;
        Host.Frame();
        Assert.True(dino.GetComponent<Rigidbody2D>().velocity.x < 0);
        hero.AttackHorizontal();
        // Placed 0.8 right of the attacking player's centre, it dies in one frame and its pieces
        // fly right at 3 or more.
        dino.transform.position = new Vector3(hero.transform.position.x + 0.8f, dino.transform.position.y);
        Host.Frame();
        Assert.True(dino == null);
        Assert.True(Host.Find("DinosaurPiece1").GetComponent<Rigidbody2D>().velocity.x >= 3);
        Assert.Equal(9, Coins());
    }

    [Fact]
    public void E9_HugoKillsAGroundedIdlePlayer()
    {
        GameObject hugo = Spawn("Hugo", 0.05f);
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 1));
        Assert.Equal(StateRun.RunBackLow, hero.stateRun);
        Assert.True(hero.GetComponent<Animator>().parameters.ContainsKey("die"));
        Assert.True(hugo != null);
    }

    [Fact]
    public void E10_Boss3ChargesAtAnIdlePlayerAndKillsHim()
    {
        GameObject boss = Spawn("Boss3", 2);
        Host.Frame();
        // One frame after spawning 2 away, the boss charges left at more than 4 units a second
        // with its attack parameter set.
        Assert.True(boss.GetComponent<Rigidbody2D>().velocity.x < -4);
        Assert.True((bool)boss.GetComponent<Animator>().parameters["attack"]);
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 1.5f));
        Assert.Equal(StateRun.RunBackLow, hero.stateRun);
    }

    [Fact]
    public void E11_Boss4FireHoversThenFliesAtThePlayer()
    {
        GameObject boss = Spawn("Boss4", 2);
        Host.Frame();
        Assert.True((bool)boss.GetComponent<Animator>().parameters["attack"]);
        Assert.True(Host.RunUntil(() => Host.Find("Fire(Clone)") != null, 1));
        GameObject fire = Host.Find("Fire(Clone)");
        // After 0.3 s the fire still has zero velocity, so it hovers. It then vanishes within 1.2
        // s and takes a life.
        Host.Run(0.3f);
        Assert.Equal(Vector2.zero, fire.GetComponent<Rigidbody2D>().velocity);
        Assert.True(Host.RunUntil(() => fire == null, 1.2f));
        Assert.Equal(9, hud.GetLife());
    }

    [Theory]
    [InlineData(false, StateRun.RunBackLow)]
    [InlineData(true, StateRun.RunBackHigh)]
    public void E12_BrownSkullAttacksOnceAndItsFireKnocksThePlayerBack(bool vertical, StateRun knock)
    {
        GameObject skull = Spawn("BrownSkull", -0.1f);
        Host.Frame();
        // The skull overlaps the player by 0.1, and its box collider is gone after one frame.
        Assert.True(skull.GetComponent<BoxCollider2D>() == null);
        Assert.True((bool)skull.GetComponent<Animator>().parameters["attack"]);
        // A vertical attack makes the fire knock the player back high. Without it, he is knocked
        // back low.
        if (vertical)
        {
            hero.AttackVertical();
        }
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 0.5f));
        Assert.True(skull.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(9, hud.GetLife());
        Assert.Equal(knock, hero.stateRun);
    }

    [Theory]
    [InlineData("Nail", 0.2f, 0)]
    [InlineData("Trap", -0.4f, 1.2f)]
    public void E13_TrapTakesALifeAndAFallingOneDrawsThePlayerDown(string kind, float gap, float up)
    {
        // The nail stands 0.2 ahead of the running player. The trap overlaps him by 0.4 while he
        // is lifted 1.2, so he falls onto it.
        Spawn(kind, gap);
        Lift(up);
        hero.SetStateRun(StateRun.RunToWard);
        bool fell = false;
        Assert.True(Host.RunUntil(() =>
        {
            // fell lives outside the lambda, so a Falling state seen on any frame of the wait is
            // kept.
            fell |= hero.stateRun == StateRun.Falling;
            return hud.GetLife() == 9;
        }, 1));
        Assert.Equal(kind == "Trap", fell);
        Assert.Equal(StateRun.RunBackLow, hero.stateRun);
        Assert.True(hero.GetComponent<Animator>().parameters.ContainsKey("die"));
    }

    [Theory]
    [InlineData("Spider", false, 2)]
    [InlineData("Soldier", true, 3)]
    [InlineData("Ghost", false, 4)]
    [InlineData("BatBlue", false, 5)]
    [InlineData("BigEye", true, 6)]
    [InlineData("DeadGirl", true, 7)]
    [InlineData("Dinosaur", false, 9)]
    [InlineData("Hugo", true, 10)]
    public void AnAttackingOrAirbornePlayerKillsIt(string kind, bool attack, int coins)
    {
        // Either an attack or a 0.5 lift lets the player kill an enemy that overlaps him by 0.2.
        // Each kind pays its own coin count, and no life is lost.
        if (attack)
        {
            hero.AttackHorizontal();
        }
        else
        {
            Lift(0.5f);
        }
        GameObject enemy = Spawn(kind, -0.2f);
        Assert.True(Host.RunUntil(() => enemy == null, 0.5f));
        Assert.Equal(coins, Coins());
        Assert.Equal(10, hud.GetLife());
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(5, 1)]
    [InlineData(0, 2)]
    public void SoldierTakesTheColourOfItsTypeAndGivesItToItsPieces(int seed, byte type)
    {
        hero.AttackHorizontal();
        // Reseeding just before the spawn fixes the type the soldier rolls. Each row pairs a seed
        // with the type it is expected to give.
        Host.Seed(seed);
        GameObject soldier = Spawn("Soldier", -0.2f);
        Color colour = soldier.GetComponent<Soldier>().GetColorSoldier(type);
        Host.Frame();
        // The type's colour is on the soldier by the first frame and is carried over to the second
        // piece, whose collider is a trigger.
        Assert.Equal(colour, soldier.GetComponent<SpriteRenderer>().color);
        Assert.True(Host.RunUntil(() => soldier == null, 0.2f));
        GameObject piece = Host.Find("SoldierPiece2");
        Assert.Equal(colour, piece.GetComponent<SpriteRenderer>().color);
        Assert.True(piece.GetComponent<Collider2D>().isTrigger);
    }

    [Theory]
    [InlineData("Spider")]
    [InlineData("Soldier")]
    [InlineData("Dinosaur")]
    [InlineData("Hugo")]
    [InlineData("BatRed")]
    public void ItVanishesWithoutCoinsAtTheCameraEdge(string kind)
    {
        // The enemy is placed 8 left of and 2.5 below the camera, at the camera's z plus 10. It
        // must be gone after one frame, with no coins paid.
        GameObject enemy = Object.Instantiate(EnemyPrefabs.Make(kind), Camera.main.transform.position + new Vector3(-8, -2.5f, 10), Quaternion.identity);
        Host.Frame();
        Assert.True(enemy == null);
        Assert.Equal(0, Coins());
    }

    [Theory]
    [InlineData("Spider")]
    [InlineData("DeadGirl")]
    [InlineData("DeadMan")]
    [InlineData("Dinosaur")]
    public void AGroundedIdlePlayerLosesALife(string kind)
    {
        GameObject enemy = Spawn(kind, 0.05f);
        Assert.True(Host.RunUntil(() => hud.GetLife() == 9, 1));
        Assert.True(enemy != null);
    }

    [Theory]
    [InlineData("Jar", "Spider", 0)]
    [InlineData("Jar", "Spider", 2)]
    [InlineData("HangingLight", "Soldier", 0)]
    [InlineData("HangingLight", "Soldier", 2)]
    [InlineData("Jar", "Ghost", 2)]
    [InlineData("ItemCoin", "Hugo", 0)]
    public void OnlyAMovingJarLightOrItemKillsIt(string thrown, string kind, float speed)
    {
        GameObject enemy = Spawn(kind, 3);
        GameObject thing = Object.Instantiate(ObjectPrefabs.Make(thrown), enemy.transform.position, Quaternion.identity);
        thing.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
        // After 0.2 s, which is ten 0.02 s frames, the enemy lives only when the object stood
        // still and was not a coin item. A resting coin still kills Hugo.
        Host.Run(0.2f);
        Assert.Equal(speed == 0 && thrown != "ItemCoin", enemy != null);
    }

    [Theory]
    [InlineData("DeadGirl", "ledge")]
    [InlineData("Spider", "wall")]
    [InlineData("Hugo", "trap")]
    public void WalkerTurnsAtALedgeAWallOrATrapAheadEitherWay(string kind, string obstacle)
    {
        GameObject walker = Spawn(kind, 3, obstacle == "ledge" ? 2 : 0);
        Vector3 foot = walker.transform.FindChild("CheckGround").position;
        GameObject block = obstacle == "trap" ? Object.Instantiate(EnemyPrefabs.Make("Nail")) : new GameObject("Block");
        if (obstacle != "trap")
        {
            block.layer = LayerMask.NameToLayer("Ground");
            block.AddComponent<BoxCollider2D>().size = new Vector2(obstacle == "ledge" ? 1 : 0.8f, 0.3f);
        }
        // For the ledge, a 1-wide ground block centred 0.4 right of the CheckGround foot ends 0.1
        // to its left. A wall or nail is placed 0.75 left of the foot.
        block.transform.position = foot + (obstacle == "ledge" ? new Vector3(0.4f, -0.2f) : new Vector3(-0.75f, 0.1f));
        Assert.True(Host.RunUntil(() => walker.transform.localScale.x < 0, 1));
        Host.Frame();
        Assert.True(walker.GetComponent<Rigidbody2D>().velocity.x > 0);
        if (obstacle != "ledge")
        {
            // A copy of the obstacle placed 0.75 right of the new foot position must turn the
            // walker back again.
            Object.Instantiate(block, walker.transform.FindChild("CheckGround").position + new Vector3(0.75f, 0.1f), Quaternion.identity);
            Assert.True(Host.RunUntil(() => walker.transform.localScale.x > 0, 1));
        }
    }

    [Fact]
    public void AKickedJarKillsABigEyeOnceForItsSixCoins()
    {
        GameObject bigEye = Spawn("BigEye", 1.2f);
        Bounds player = hero.GetComponent<BoxCollider2D>().bounds;
        // The jar sits 0.2 beyond the player's right edge, 0.35 above GameScene.Top, so the attack
        // drives it into the big eye 1.2 away.
        Object.Instantiate(ObjectPrefabs.Make("Jar"), new Vector3(player.max.x + 0.2f, GameScene.Top + 0.35f), Quaternion.identity);
        hero.AttackHorizontal();
        Assert.True(Host.RunUntil(() => bigEye == null, 1));
        Assert.Equal(6, Coins());
        // Exactly three pieces show that the big eye died once, not once for each frame of
        // contact.
        Assert.Equal(3, Host.Objects().Count(g => g.name == "BigEyePiece1" || g.name == "BigEyePiece2" || g.name == "BigEyePiece3"));
    }

    [Fact]
    public void Boss3LosesAHitToEachAttackingTouchOfARunningPlayerAndDiesAtTheSixth()
    {
        hero.SetStateRun(StateRun.RunToWard);
        GameObject boss = Spawn("Boss3", 6);
        Transform blood = boss.transform.FindChild("Blood");
        for (int hit = 1; hit <= 6; hit++)
        {
            // Each round waits for the boss to back off past 1.3 and come back within 1.3, then
            // attacks. The blood bar must then drop below 2 × (7 − hit) / 6 minus 0.01, the level
            // before the hit: 1.99 for the first hit, down to 0.32 for the sixth.
            Assert.True(Host.RunUntil(() => boss.transform.position.x - hero.transform.position.x > 1.3f, 2));
            Assert.True(Host.RunUntil(() => boss.transform.position.x - hero.transform.position.x < 1.3f, 3));
            hero.AttackHorizontal();
            Assert.True(Host.RunUntil(() => boss == null || blood.localScale.x < 2f * (7 - hit) / 6 - 0.01f, 1));
        }
        Assert.True(boss == null);
        Assert.True(Host.Find("Boss3Piece1").activeSelf);
        Assert.Equal(20, Coins());
        Assert.Equal(10, hud.GetLife());
    }

    [Fact]
    public void Boss4LosesAHitToEachAttackingTouchAndDiesAtTheFifth()
    {
        hero.AttackHorizontal();
        GameObject boss = Spawn("Boss4", 6);
        Transform blood = boss.transform.FindChild("Blood");
        for (int hit = 0; hit < 5; hit++)
        {
            // Blood starts at 2 and loses 0.4 per hit: 2, 1.6, 1.2, 0.8 and 0.4 before hits 0 to
            // 4.
            Assert.Equal(2f * (5 - hit) / 5, blood.localScale.x, 3);
            hero.AttackHorizontal();
            // Each round holds the stopped boss on the attacking player for three frames, then
            // moves it 6 away for a frame, so every touch counts as a separate hit.
            boss.transform.position = hero.transform.position + new Vector3(0.5f, 0.2f);
            boss.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Host.Run(0.06f);
            boss.transform.position += new Vector3(6, 0);
            Host.Frame();
        }
        Assert.True(boss == null);
        Assert.True(Host.Find("Boss4Piece1").activeSelf);
        Assert.Equal(4, Coins());
        Assert.Equal(10, hud.GetLife());
    }

    [Fact]
    public void AMovingJarCostsBoss4OneHitNotOneAFrame()
    {
        GameObject boss = Spawn("Boss4", 6);
        Object.Instantiate(ObjectPrefabs.Make("Jar"), boss.transform.position, Quaternion.identity).GetComponent<Rigidbody2D>().velocity = new Vector2(0.5f, 0);
        Host.Run(0.2f);
        // Ten frames of contact leave the bar at 1.6, which is one hit off 2.
        Assert.Equal(1.6f, boss.transform.FindChild("Blood").localScale.x, 3);
    }

    [Theory]
    [InlineData("Ghost", true)]
    [InlineData("BatRed", false)]
    public void AnAttackingPlayerThumpsABoomerangAndABatBallVanishesOnTheGround(string kind, bool thumped)
    {
        Spawn(kind, 3, 0.5f);
        string name = thumped ? "Boomerang(Clone)" : "BallBat(Clone)";
        Assert.True(Host.RunUntil(() => Host.Find(name) != null, 1f));
        GameObject ball = Host.Find(name);
        // Waits until the projectile is gone or within 1 of the player before attacking. After the
        // attack, a boomerang must rise and a bat ball must go inactive, with no life lost.
        Assert.True(Host.RunUntil(() => !ball.activeSelf || ball.transform.position.x - hero.transform.position.x < 1, 2f));
        hero.AttackHorizontal();
        Assert.True(Host.RunUntil(() => thumped ? ball.GetComponent<Rigidbody2D>().velocity.y > 0 : !ball.activeSelf, 1f));
        Assert.Equal(10, hud.GetLife());
    }
}
