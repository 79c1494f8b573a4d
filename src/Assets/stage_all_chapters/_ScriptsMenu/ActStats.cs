using System;
using System.Collections.Generic;

/// <summary>
/// An act as the MenuLevel desk shows it: the stars needed to open it and its missions.
/// </summary>
[Serializable]
public class ActStats
{
    public int starsToUnlock;
    public List<MissionStats> missions = new List<MissionStats>();
}
