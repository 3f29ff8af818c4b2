/*
 * Builds each enemy and hazard as a template object on request. Make hands the kind string, the
 * cache and Build to Once, and Build switches on the kind to attach a sprite, colliders, a body,
 * audio, animation clips and the behaviour script, then fills the script's fields. The helpers
 * below hold the shared body plans: Walker and Link for ground walkers, Flyer for bats and the
 * ghost, Boss and Blood for bosses, and Skull, Pieces and Ball for parts several kinds reuse. Link
 * must run after the behaviour script is added, because it looks that script up on the object to
 * set its fields.
 */
using System.Collections.Generic;
using UnityEngine;
using static Parts;

/// <summary>Prefabs, built once in code with blank sprites and kept out of the scenes.</summary>
public static class EnemyPrefabs
{
    /// <summary>
    /// Cache of built templates keyed by kind string; it is static, so every Make call in the
    /// program shares it.
    /// </summary>
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    public static GameObject Make(string kind)
    {
        return Once(made, kind, Build);
    }

    static GameObject Build(string kind)
    {
        // A kind with no case below is returned as the object from Host.Prefab with nothing added
        // to it.
        GameObject prefab = Host.Prefab(kind);
        switch (kind)
        {
            case "Spider":
                // Walker returns the object itself, so the script lands on the root, where Link
                // then looks it up; with width 0.6 and height 0.4 the ground check lands at (-0.3,
                // -0.15).
                Walker(prefab, 0.6f, 0.4f).AddComponent<SpiderBehavior>();
                Link(prefab, "tranCheckGround", "pieceOfSider", 3, 0.6f, 0.4f);
                break;
            case "Soldier":
                Sprite(prefab, kind, 0.6f, 1f);
                prefab.tag = "Soldier";
                // The trigger is 0.35 wide against a 0.6-wide sprite, so the soldier's contact
                // area is narrower than its drawing.
                Box(prefab, 0.35f, 1f, true);
                prefab.AddComponent<Animator>().clips["Attack"] = new AnimationClip(0.5f, false, (0.3f, "Attack"));
                prefab.AddComponent<AudioSource>();
                // The three pieces sit at x -0.2, 0 and 0.2 under the soldier.
                prefab.AddComponent<Soldier>().pieceSoldiers = Pieces(prefab, 3, 0.6f);
                break;
            case "Ghost":
                Flyer(prefab, kind, 0.7f, 0.8f);
                prefab.AddComponent<Animator>().clips["canAttack"] = new AnimationClip(1f, true, (0.2f, "PreAttack"), (0.6f, "Attack"));
                prefab.AddComponent<AudioSource>();
                GhostBehavior ghost = prefab.AddComponent<GhostBehavior>();
                // Ball makes a new template on each call, so this boomerang is a separate object
                // held by the ghost script and not kept in the cache.
                Host.Set(ghost, "boomerangPrefab", Ball("Boomerang", true));
                // The attack point sits 0.4 in front (toward negative x), level with the ghost's
                // centre.
                Host.Set(ghost, "pointStartAttack", Child("PointAttack", prefab.transform, -0.4f, 0).transform);
                ghost.pieceOfGhost = Pieces(prefab, 3, 0.7f);
                break;
            case "BatYellow":
            case "BatBlue":
            case "BatRed":
            case "Eagle":
                // The eagle is larger (0.9 by 0.6) than the three bats (0.5 by 0.4); all four
                // share the flying body, the clip and the script.
                Flyer(prefab, kind, kind == "Eagle" ? 0.9f : 0.5f, kind == "Eagle" ? 0.6f : 0.4f);
                prefab.AddComponent<AudioSource>();
                Animator flight = prefab.AddComponent<Animator>();
                // The assignment inside the indexer sets entry to "Fly" and uses that same string
                // as the clip key, so the starting state has a clip.
                flight.clips[flight.entry = "Fly"] = new AnimationClip(0.4f, true, (0.2f, "Attack"));
                BatBehavior bat = prefab.AddComponent<BatBehavior>();
                // Enum.Parse throws an ArgumentException unless TypeBat has a member spelled
                // exactly like each of these four kinds.
                Host.Set(bat, "typeBat", System.Enum.Parse<TypeBat>(kind));
                Host.Set(bat, "ballAttackPrefab", Ball("BallBat", false));
                // The yellow bat shoots from 0.3 in front at its centre height, the others from
                // 0.3 below their centre; GameScene's spawn heights pair these with the level and
                // falling shots.
                Host.Set(bat, "pointStartAttack", Child("PointAttack", prefab.transform, kind == "BatYellow" ? -0.3f : 0, kind == "BatYellow" ? 0 : -0.3f).transform);
                bat.pieces = Pieces(prefab, 3, 0.5f);
                if (kind == "Eagle")
                {
                    // The skull hangs 0.6 below the eagle as its child; the kinematic body keeps
                    // gravity from pulling it away, so it moves with the eagle.
                    GameObject skull = Skull(Child("BrownSkull", prefab.transform, 0, -0.6f));
                    skull.AddComponent<PolygonCollider2D>();
                    skull.AddComponent<Rigidbody2D>().isKinematic = true;
                    Host.Set(bat, "brownSkull", skull);
                    Host.Set(bat, "bonus", new[] { ObjectPrefabs.Make("ItemHealth"), ObjectPrefabs.Make("ItemCoin"), ObjectPrefabs.Make("ItemChicken") });
                }
                break;
            case "BigEye":
                Walker(prefab, 0.7f, 0.7f).AddComponent<BigEyeBehavior>();
                // The explosion child starts inactive, with its particles and sound; the script
                // receives it through particalSystemExplosion.
                GameObject explosion = Child("Explosion", prefab.transform, 0, 0);
                explosion.AddComponent<ParticleSystem>();
                explosion.AddComponent<AudioSource>();
                explosion.SetActive(false);
                prefab.GetComponent<BigEyeBehavior>().particalSystemExplosion = explosion;
                Link(prefab, "tranCheckGround", "pieceOfBigEyes", 3, 0.7f, 0.7f);
                break;
            case "DeadGirl":
                Walker(prefab, 0.6f, 1f).AddComponent<DeadGirlBehavior>();
                Link(prefab, "tranCheckGround", "pieceOfDeadGirl", 3, 0.6f, 1f);
                break;
            case "DeadMan":
                Walker(prefab, 0.6f, 1f).AddComponent<AudioSource>();
                prefab.AddComponent<Animator>();
                prefab.AddComponent<DeadManBehavior>();
                // A null field name makes Link skip the pieces, so the dead man gets only its
                // ground check; the count 0 is never used.
                Link(prefab, "tranCheckGround", null, 0, 0.6f, 1f);
                break;
            case "Dinosaur":
                Walker(prefab, 1f, 0.9f).AddComponent<DinosaurBehaivor>();
                // Dinosaur and Hugo both keep their pieces in a field named pieces, which Link
                // sets by that name.
                Link(prefab, "tranCheckGround", "pieces", 3, 1f, 0.9f);
                break;
            case "Hugo":
                Walker(prefab, 0.8f, 1.1f).AddComponent<HugoBehavior>();
                Link(prefab, "tranCheckGround", "pieces", 3, 0.8f, 1.1f);
                break;
            case "BrownSkull":
                // The standalone skull gets the same setup the eagle carries, but without the
                // polygon collider and kinematic body.
                Skull(prefab);
                break;
            case "Boss3":
                Boss(prefab, kind, 1.6f);
                // Boss has already added the rigidbody, so the mass change applies to it.
                prefab.GetComponent<Rigidbody2D>().mass = 0.4f;
                Boss3 boss3 = prefab.AddComponent<Boss3>();
                // Blood puts the bar 1.0 above the centre (1.6 / 2 + 0.2) and scales it to 1.0
                // wide.
                boss3.blood = Blood(prefab, 1.6f);
                boss3.pieceBoss3 = Pieces(prefab, 4, 1.6f);
                break;
            case "Boss4":
                Boss(prefab, kind, 1.4f);
                // Boss4 also gets a same-size trigger over the solid box from Boss, so it both
                // blocks and reports contacts.
                Box(prefab, 1.4f, 1.4f, true);
                // The animator comes from Boss, so the clip goes onto that one rather than onto a
                // second animator.
                prefab.GetComponent<Animator>().clips["attack"] = new AnimationClip(0.8f, false, (0.5f, "TriggerAttack"));
                Boss4 boss4 = prefab.AddComponent<Boss4>();
                boss4.blood = Blood(prefab, 1.4f);
                boss4.pieceBoss4 = Pieces(prefab, 4, 1.4f);
                // The fire shot is a separate template made here and held only by the boss script,
                // not by the cache.
                boss4.fireToAttack = Host.Prefab("Fire");
                Sprite(boss4.fireToAttack, "Fire", 0.4f, 0.3f);
                Box(boss4.fireToAttack, 0.4f, 0.3f, true);
                boss4.fireToAttack.AddComponent<Rigidbody2D>().gravityScale = 0;
                boss4.fireToAttack.AddComponent<ParticleSystem>();
                boss4.fireToAttack.AddComponent<Fire>();
                break;
            case "Trap":
            case "Nail":
                // Trap is 0.5 high and Nail 0.3; isFalling below is true only for Trap.
                float height = kind == "Trap" ? 0.5f : 0.3f;
                Sprite(prefab, kind, 0.8f, height);
                prefab.layer = LayerMask.NameToLayer("Trap");
                // The trigger is 0.1 taller and raised 0.05, so its bottom meets the solid box's
                // bottom and its top reaches 0.1 higher; for the trap it spans -0.25 to 0.35
                // against the solid -0.25 to 0.25.
                Box(prefab, 0.8f, height + 0.1f, true).offset = new Vector2(0, 0.05f);
                Box(prefab, 0.8f, height, false);
                prefab.AddComponent<Traps>().isFalling = kind == "Trap";
                break;
        }
        return prefab;
    }

    /// <summary>A trigger for contacts on a dynamic body, its solid box on an untagged child (so a touch gives the script one contact), a walking sound.</summary>
    static GameObject Walker(GameObject go, float width, float height)
    {
        Sprite(go, go.name, width, height);
        // Frozen rotation keeps the walker upright when pushed; the root trigger and the Body
        // child's solid box have the same size.
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        Box(Child("Body", go.transform), width, height, false);
        Box(go, width, height, true);
        // The check reads the object's name, not the kind argument.
        if (go.name != "Spider")
        {
            go.AddComponent<AudioSource>();
        }
        return go;
    }

    /// <summary>The ground check at the front foot, just above the ground, and the pieces, into the walker's fields.</summary>
    static void Link(GameObject go, string check, string pieces, int count, float width, float height)
    {
        // GetComponent returns the first MonoBehaviour found on the object, so the behaviour
        // script must already be there when Link is called.
        MonoBehaviour script = go.GetComponent<MonoBehaviour>();
        // The front foot is the left edge; for Hugo (0.8 by 1.1) the check sits at (-0.4, -0.5).
        Host.Set(script, check, Child("CheckGround", go.transform, -width / 2, -height / 2 + 0.05f).transform);
        if (pieces != null)
        {
            Host.Set(script, pieces, Pieces(go, count, width));
        }
    }

    /// <summary>
    /// Shared body for flying enemies: gravity is off, so they hold their height unless moved, and
    /// they get only a trigger box, so they pass through solid colliders.
    /// </summary>
    static void Flyer(GameObject go, string sprite, float width, float height)
    {
        Sprite(go, sprite, width, height);
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(go, width, height, true);
    }

    /// <summary>
    /// Square body for bosses: sprite and solid box are both size by size, rotation is frozen, and
    /// an Animator is added that Boss4's case fills with a clip.
    /// </summary>
    static void Boss(GameObject go, string sprite, float size)
    {
        Sprite(go, sprite, size, size);
        go.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        Box(go, size, size, false);
        go.AddComponent<Animator>();
    }

    static Transform Blood(GameObject boss, float size)
    {
        // The bar sits half the boss's size plus 0.2 above its centre, so it clears the head; the
        // returned transform is what the boss scripts hold as blood.
        GameObject blood = Child("Blood", boss.transform, 0, size / 2 + 0.2f);
        Sprite(blood, "Blood", 0.5f, 0.1f);
        blood.transform.localScale = new Vector3(2, 1, 1);
        return blood.transform;
    }

    static GameObject Skull(GameObject go)
    {
        // The eagle's child and the standalone BrownSkull template both go through here: a trigger
        // box, an "attack" clip with an EmitFire entry at 0.3, and flame particles 0.4 in front.
        Sprite(go, "BrownSkull", 0.6f, 0.6f);
        go.AddComponent<Animator>().clips["attack"] = new AnimationClip(0.5f, false, (0.3f, "EmitFire"));
        Box(go, 0.6f, 0.6f, true);
        Child("Flame", go.transform, -0.4f, 0).AddComponent<ParticleSystem>();
        go.AddComponent<BrownSkull>();
        return go;
    }

    /// <summary>Inactive children thrown on death: they fall and land (the hero passes them), and the camera removes them by their tag.</summary>
    static GameObject[] Pieces(GameObject go, int count, float width)
    {
        var pieces = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // The pieces spread evenly about the centre at x = width × (i − (count − 1) / 2) /
            // count; with count 4 and width 1.6 that gives -0.6, -0.2, 0.2 and 0.6, all sharing
            // the sprite named after the owner plus Piece.
            pieces[i] = Child(go.name + "Piece" + (i + 1), go.transform, width * (i - (count - 1) / 2f) / count, 0);
            pieces[i].tag = "piece";
            pieces[i].layer = LayerMask.NameToLayer("Piece");
            Sprite(pieces[i], go.name + "Piece", 0.25f, 0.25f);
            pieces[i].AddComponent<Rigidbody2D>();
            Box(pieces[i], 0.25f, 0.25f, false);
            pieces[i].SetActive(false);
        }
        return pieces;
    }

    /// <summary>A shot: it flies without gravity, a trigger that kills the player; a thumpable one can be hit back.</summary>
    static GameObject Ball(string name, bool canThump)
    {
        // Host.Prefab runs on every Ball call, so each caller gets its own shot template.
        GameObject ball = Host.Prefab(name);
        Sprite(ball, name, 0.25f, 0.25f);
        ball.AddComponent<ParticleSystem>();
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(ball, 0.25f, 0.25f, true);
        ball.AddComponent<BallBatAttack>().ballCanThump = canThump;
        return ball;
    }
}
