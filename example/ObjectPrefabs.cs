/*
 * Builds each prefab of the game in code, one GameObject per kind string, and returns that same
 * object on every later request for the kind. Make passes the static cache and Build to
 * Parts.Once, so Build runs only on a cache miss. Build starts from the object Host.Prefab
 * returns, adds the kind's sprite, colliders, body and behaviours, and calls Make again for any
 * prefab that kind refers to. A nested kind is cached before the kind that asked for it, because
 * Once stores a result only after Build returns. Dragon is different: it builds new objects in the
 * current scene on each call and caches nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using static Parts;

/// <summary>Prefabs, built once in code with blank sprites and kept out of the scenes.</summary>
public static class ObjectPrefabs
{
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    public static GameObject Make(string kind)
    {
        return Once(made, kind, Build);
    }

    static GameObject Build(string kind)
    {
        // The switch has no default, so a kind it does not list comes back as the bare object from
        // Host.Prefab and is still cached under that name.
        GameObject prefab = Host.Prefab(kind);
        switch (kind)
        {
            case "Coin":
                prefab.tag = "Coin";
                Sprite(prefab, kind, 0.4f, 0.4f);
                // The coin's collider is a trigger, so it reports overlaps without blocking
                // anything. The coin in a box below gets a solid collider and a body instead, so
                // it falls and lands.
                Box(prefab, 0.4f, 0.4f, true);
                break;
            case "CoinInBox":
                Sprite(prefab, kind, 0.3f, 0.3f);
                Box(prefab, 0.3f, 0.3f, false);
                prefab.AddComponent<Rigidbody2D>();
                prefab.AddComponent<CoinInBox>();
                break;
            case "Box":
                Sprite(prefab, kind, 0.8f, 0.8f);
                Box(prefab, 0.8f, 0.8f, true);
                Box box = prefab.AddComponent<Box>();
                box.pieces = Pieces(prefab, 4);
                // These Make calls build or fetch the three item prefabs, so every box refers to
                // the same cached item objects rather than to copies.
                box.bonusHealth = Make("ItemHealth");
                box.bonusCoin = Make("ItemCoin");
                box.bonusChickenLeg = Make("ItemChicken");
                break;
            case "BoxCoin":
                Sprite(prefab, kind, 0.8f, 0.8f);
                Box(prefab, 0.8f, 0.8f, true);
                BoxCoin boxCoin = prefab.AddComponent<BoxCoin>();
                boxCoin.pieces = Pieces(prefab, 4);
                boxCoin.preCoin = Make("CoinInBox");
                break;
            case "ItemHealth":
            case "ItemCoin":
            case "ItemChicken":
                prefab.tag = "ItemBonus";
                Sprite(prefab, kind, 0.5f, 0.5f);
                prefab.AddComponent<Rigidbody2D>();
                prefab.AddComponent<PolygonCollider2D>();
                ItemBonusController item = prefab.AddComponent<ItemBonusController>();
                // ItemHealth and ItemCoin are matched by name, and the third label, ItemChicken,
                // falls through to ChickenLeg.
                item.typeBonus = kind == "ItemHealth" ? TypeBonus.Health : kind == "ItemCoin" ? TypeBonus.Coin : TypeBonus.ChickenLeg;
                item.effect = Make("BonusEffect");
                break;
            case "Jar":
                prefab.tag = "jar";
                Sprite(prefab, kind, 0.5f, 0.7f);
                Box(prefab, 0.7f, 0.9f, true);
                prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
                prefab.AddComponent<Jar>();
                break;
            case "HangingLight":
                prefab.tag = "light";
                Sprite(prefab, kind, 0.5f, 0.8f);
                Box(prefab, 0.5f, 0.8f, false);
                prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
                prefab.AddComponent<HangingLight>();
                break;
            case "Torch":
                Sprite(prefab, kind, 0.3f, 0.9f);
                Box(prefab, 0.3f, 0.9f, true);
                prefab.AddComponent<Torch>();
                break;
            case "Decorate":
                Sprite(prefab, kind, 1f, 1f);
                prefab.AddComponent<Decorate>().decorates = new[] { new Sprite("Skull", 0.6f, 0.4f), new Sprite("Bones", 0.8f, 0.3f), new Sprite("Web", 1f, 1f) };
                break;
            case "DoorFinish":
                Sprite(prefab, kind, 1.2f, 2f);
                // The wide trigger is offset 1 to the left, so it spans local x from -3 to 1 and
                // is 6 high. The thin solid collider added next sits at x = 1, so its centre lines
                // up with the trigger's right edge.
                Box(prefab, 4f, 6f, true).offset = new Vector2(-1f, 0f);
                Box(prefab, 0.2f, 6f, false).offset = new Vector2(1f, 0f);
                prefab.AddComponent<AudioSource>();
                prefab.AddComponent<DoorFinish>().materialHidePlayer = new Material("HidePlayer");
                break;
            case "ObstacleFire":
            case "ObstacleGreen":
                prefab.tag = "Fire";
                Sprite(prefab, kind, 0.6f, 0.8f);
                Box(prefab, 0.6f, 0.8f, true);
                break;
            case "Earthquake":
                Sprite(prefab, kind, 3f, 1f);
                Earthquake earthquake = prefab.AddComponent<Earthquake>();
                earthquake.shakeAmount = 0.1f;
                earthquake.soldier = Child("soldier", prefab.transform, 0f, 1f);
                Sprite(earthquake.soldier, "soldier", 0.6f, 1f);
                break;
            case "MovingSmoke":
                Sprite(prefab, "Smoke", 2f, 2f);
                prefab.AddComponent<MovingSmoke>();
                break;
            case "Revival":
                Box(prefab, 3f, 1f, true);
                prefab.AddComponent<Revival>().checkPoint = Child("checkPoint", prefab.transform, -3f, 3f);
                break;
            case "Burst":
            case "DustEffect":
                Particles(prefab, 0.5f);
                prefab.AddComponent<AutoDestroyParticleSystem>();
                break;
            case "CoinExplosion":
                Particles(prefab, 0.8f);
                prefab.AddComponent<CFX_AutoDestructShuriken>();
                prefab.AddComponent<CFX_Demo_RandomDir>();
                break;
            case "StarEffect":
                Particles(prefab, 1f);
                prefab.AddComponent<AutoDisableParticleSystem>();
                prefab.AddComponent<rotate>();
                break;
            case "BonusEffect":
                Particles(prefab, 0.5f);
                prefab.AddComponent<CFX_AutoDestructShuriken>();
                prefab.AddComponent<CFX2_AutoRotate>();
                // The spark is a second particle system 0.3 to the right of the effect's root, and
                // its rotation component is centred on that root.
                GameObject spark = Child("spark", prefab.transform, 0.3f, 0f);
                Particles(spark, 1f);
                spark.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = prefab.transform;
                break;
            case "DoorPiece":
                prefab.tag = "Piece Door";
                // Example.Init turns off collisions between the Player and Piece layers, so pieces
                // on this layer pass through the player.
                prefab.layer = LayerMask.NameToLayer("Piece");
                Sprite(prefab, kind, 0.4f, 0.4f);
                prefab.AddComponent<Rigidbody2D>();
                // A new physics material with friction 10 is made for this collider alone, so the
                // door pieces slide less once they land.
                prefab.AddComponent<PolygonCollider2D>().sharedMaterial = new PhysicsMaterial2D { friction = 10 };
                prefab.AddComponent<Piece>().touchTheGroundEffect = Make("DustEffect").GetComponent<ParticleSystem>();
                break;
            case "PieceFloor":
                Box(prefab, 18f, 0.2f, false);
                prefab.AddComponent<TriggerOfPiece>().TouchTheGroundEffect = Make("DustEffect").GetComponent<ParticleSystem>();
                break;
        }
        return prefab;
    }

    /// <summary>The dragon of the intro, built in the current scene: it flies to the door, breaks it and flies off.</summary>
    public static GameObject Dragon(GameObject player, GameObject door)
    {
        // Every marker is placed relative to the door's world position. For a door at (10, 0), the
        // thumb lands at (10, 1.5), start at (7, 2), mid at (10, 1) and end at (14, 3).
        Vector3 at = door.transform.position;
        GameObject dragon = new GameObject("Dragon");
        Sprite(dragon, "Dragon", 2f, 1.2f);
        // The thumb starts hidden. It and the three path markers are plain root objects, not
        // children of the dragon, and they reach DragonBreakDoor only through its fields.
        GameObject thumb = Marker("thumb", at + new Vector3(0f, 1.5f));
        Sprite(thumb, "thumb", 0.6f, 0.6f);
        thumb.SetActive(false);
        DragonBreakDoor script = dragon.AddComponent<DragonBreakDoor>();
        script.thumb = thumb;
        script.start = Marker("start", at + new Vector3(-3f, 2f)).transform;
        script.mid = Marker("mid", at + new Vector3(0f, 1f)).transform;
        script.end = Marker("end", at + new Vector3(4f, 3f)).transform;
        script.doorBreak = door;
        script.player = player;
        return dragon;
    }

    static GameObject Marker(string name, Vector3 position)
    {
        GameObject marker = new GameObject(name);
        marker.transform.position = position;
        return marker;
    }

    static void Particles(GameObject go, float duration)
    {
        go.AddComponent<ParticleSystem>().duration = duration;
    }

    /// <summary>Inactive pieces, tagged "piece", thrown when their box breaks.</summary>
    static GameObject[] Pieces(GameObject box, int count)
    {
        var pieces = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // The column comes from i % 2 and the row from the integer i / 2, each shifted by -0.5
            // and scaled by 0.4. Four pieces sit at (-0.2, -0.2), (0.2, -0.2), (-0.2, 0.2) and
            // (0.2, 0.2); a larger count keeps adding rows upward.
            pieces[i] = Child("piece" + (i + 1), box.transform, (i % 2 - 0.5f) * 0.4f, (i / 2 - 0.5f) * 0.4f);
            pieces[i].tag = "piece";
            pieces[i].layer = LayerMask.NameToLayer("Piece");
            Sprite(pieces[i], "BoxPiece", 0.3f, 0.3f);
            Box(pieces[i], 0.3f, 0.3f, false);
            pieces[i].AddComponent<Rigidbody2D>();
            pieces[i].AddComponent<Piece>().touchTheGroundEffect = Make("DustEffect").GetComponent<ParticleSystem>();
            pieces[i].AddComponent<RotatePiece>();
            pieces[i].SetActive(false);
        }
        return pieces;
    }
}
