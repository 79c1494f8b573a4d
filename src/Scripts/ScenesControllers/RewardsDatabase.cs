using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rewards the player receives on reaching each level. levels[0] holds the rewards of level 2.
/// </summary>
public class RewardsDatabase : ScriptableObject
{
    [Serializable]
    public class Level
    {
        public List<RewardComponent> rewards = new List<RewardComponent>();
    }

    const int firstRewardedLevel = 2;

    public List<Level> levels = new List<Level>();

    public Sprite lifeIcon;
    public Sprite weightIcon;

    /// <summary>
    /// Rewards of the given player level; an empty list when that level gives nothing.
    /// </summary>
    public List<RewardComponent> GetRewardComponents(int playerLevel)
    {
        int levelIndex = playerLevel - firstRewardedLevel;

        if (levelIndex >= 0 && levelIndex < levels.Count && levels[levelIndex] != null && levels[levelIndex].rewards != null)
        {
            return levels[levelIndex].rewards;
        }

        return new List<RewardComponent>();
    }
}
