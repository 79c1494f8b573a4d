using System;

/// <summary>
/// One mission of an act as the MenuLevel desk shows it (see PlayerLevelController.GetActStats).
/// </summary>
[Serializable]
public class MissionStats
{
    public int chapterIndex;
    public int actIndex;
    public int missionIndex;
    public int difficultyIndex;

    // position of the mission in its act (the order of the mission buttons)
    public int index;

    public int starsQuantity;

    public string title = string.Empty;
    public string description = string.Empty;

    public MissionStats()
    {
    }
}
