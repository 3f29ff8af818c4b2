/*
 * Keeps each level's best life and coin counts in PlayerPrefs, under a key made of a prefix and
 * the level number, for example COINL3 for level 3. Unsaved levels read as 0. The setters only
 * ever raise a stored value. Star ratings come from comparing life against ascending thresholds.
 */
using UnityEngine;
using System;
using Assets.Scripts.Select;

public class ScoreInformation {
    public static readonly String QUERY_LIFE = "LIFEL";
    public static readonly String QUERY_COIN = "COINL";
    /// <summary>
    /// Life thresholds for one, two and three stars.
    /// </summary>
    private readonly int[] STAR = { 2, 5, 7 };

    public int GetStar(int life) {
        int numbStar = 0;
        // Checks from the highest threshold down, so the first match is the best rating. For
        // example, life 6 passes 5 and gives 2 stars; life 1 gives 0.
        for (int i = (STAR.Length - 1); i >= 0 ; i--) {
            if (life >= STAR[i]) {
                numbStar = i + 1;
                break;
            }
        }
        return numbStar;
    }

    /// <summary>
    /// Same rating as GetStar, applied to the stored life for the level.
    /// </summary>
    public int GetNumberStar(int level) {
        int numbStar = 0;
		int life = GetLife(level);
		for (int i = (STAR.Length - 1); i >= 0; i--) {
			if (life >= STAR[i]) {
				numbStar = i + 1;
				break;
			}
		}
		return numbStar;
    }

    public int GetLife(int level) {
		return PlayerPrefs.GetInt(QUERY_LIFE + level, 0);
	}

	public int GetCoin(int level) {
		return PlayerPrefs.GetInt(QUERY_COIN + level, 0);
    }

    public int GetTotalCoin() {
        int total = 0;
        // Sums the stored best coins over levels 0 to NUMB_LEVEL - 1.
        for (int i = 0; i < SelectController.NUMB_LEVEL; i++) {
            total += GetCoin(i);
        }
        return total;
    }

    public void SetLife(int level, int life) {
		if (life > GetLife(level)) {
			PlayerPrefs.SetInt(QUERY_LIFE + level, life);
		}
	}

	public void SetCoin(int level, int coin) {
		if (coin > GetCoin(level)) {
			PlayerPrefs.SetInt(QUERY_COIN + level, coin);
		}
    }
}
