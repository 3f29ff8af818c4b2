/*
 * Checks game rules against fixed inputs: star ratings derived from remaining life, best per-level
 * coin and life records and their total, music and sound toggles, score digits drawn as sprites,
 * placing a cloned child under a parent, and precomputed sine and cosine tables. The constructor
 * clears Host's static state, and xUnit builds a new instance for each test, so no test sees
 * objects left by another.
 */
using Assets.Scripts.Select;
using pseudoSinCos;
using UnityEngine;
using Xunit;

public class RuleTests
{
    public RuleTests()
    {
        Host.Reset();
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 1)]
    [InlineData(6, 2)]
    [InlineData(7, 3)]
    public void StarsFollowTheLifeThresholds(int life, int stars)
    {
        var score = new ScoreInformation();
        score.SetLife(3, life);
        // GetStar rates a raw life value, while GetNumberStar rates the life stored for level 3,
        // so both paths must map to the same star count.
        Assert.Equal(stars, score.GetStar(life));
        Assert.Equal(stars, score.GetNumberStar(3));
    }

    [Fact]
    public void BestLifeAndCoinAreKeptOnlyWhenBeatenAndCoinsSumOverTheLevels()
    {
        var score = new ScoreInformation();
        score.SetCoin(0, 30);
        score.SetCoin(0, 20);
        score.SetLife(0, 8);
        score.SetLife(0, 4);
        score.SetCoin(SelectController.NUMB_LEVEL - 1, 5);
        // NUMB_LEVEL is one past the last level index, so these 100 coins are left out of the
        // total: 30 + 5 = 35.
        score.SetCoin(SelectController.NUMB_LEVEL, 100);
        Assert.Equal(30, score.GetCoin(0));
        Assert.Equal(8, score.GetLife(0));
        Assert.Equal(35, score.GetTotalCoin());
    }

    [Fact]
    public void MusicAndSoundAreOnUntilTurnedOff()
    {
        var music = new ManagerMusic();
        Assert.True(music.GetSound() && music.GetMusic());
        music.SetSound(false);
        // SetMusic takes no argument and flips the flag, so calling it again turns music back on.
        music.SetMusic();
        Assert.False(music.GetSound() || music.GetMusic());
        music.SetMusic();
        Assert.True(music.GetMusic());
    }

    [Fact]
    public void ScoreShowsLeadingDigitsAndClearsUnusedSlots()
    {
        var digits = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            digits[i] = new Sprite(i.ToString());
        }
        var slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            slots[i] = Host.Prefab("slot" + i);
            slots[i].AddComponent<SpriteRenderer>();
        }
        // Three slots keep only the three leading digits of 12345, which gives "123".
        ShowText.SetScore(12345, slots, digits);
        Assert.Equal("123", string.Concat(System.Array.ConvertAll(slots, s => s.GetComponent<SpriteRenderer>().sprite.name)));
        ShowText.SetScore(7, slots, digits);
        Assert.Equal("7", slots[0].GetComponent<SpriteRenderer>().sprite.name);
        // A one-digit score leaves the unused slots with a null sprite.
        Assert.Null(slots[2].GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void AddChildPutsACloneAtTheParentsOriginOnItsLayer()
    {
        GameObject parent = new GameObject("parent");
        parent.layer = 5;
        parent.transform.position = new Vector3(2, 3);
        GameObject prefab = Host.Prefab("row");
        prefab.transform.localScale = new Vector3(2, 2, 2);
        GameObject child = ICTools.AddChild(parent, prefab);
        Assert.Same(parent.transform, child.transform.parent);
        Assert.Equal(new Vector3(2, 3), child.transform.position);
        // The prefab's scale of 2 is not carried over, and the clone ends up with unit local
        // scale.
        Assert.Equal(Vector3.one, child.transform.localScale);
        Assert.Equal(5, child.layer);
        // Mau's width is held between 0 and 1 here: 1.5 gives 1 and -1 gives 0.
        Assert.Equal(1f, ICTools.Mau(1.5f).width);
        Assert.Equal(0f, ICTools.Mau(-1f).width);
    }

    [Fact]
    public void PseudoSinCosTablesHoldEachWholeDegree()
    {
        // The tables must be filled before they are read. Each is indexed by whole degree, so
        // index 90 holds sin 1 and index 180 holds cos -1.
        PseudoSinCos.initPseudoSinCos();
        Assert.Equal(360, PseudoSinCos.SinArray.Length);
        Assert.Equal(1f, PseudoSinCos.SinArray[90], 5);
        Assert.Equal(-1f, PseudoSinCos.CosArray[180], 5);
    }
}
