/*
 * An immutable description of one level: objective text, a bool-returning check supplied by the
 * caller, a spawn frequency and a kill requirement, all set in the constructor and only read back
 * through getters.
 */
using System;

public class Level
{
    private string objectiveText;
    private Func<bool> LevelFunc;
    private int spawnFrequency;
    private int killRequirement;

    public Level(string objectiveText, Func<bool> LevelFunc, int spawnFrequency, int killRequirement)
    {
        this.objectiveText = objectiveText;
        this.LevelFunc = LevelFunc;
        this.spawnFrequency = spawnFrequency;
        this.killRequirement = killRequirement;
    }

    public string GetObjectiveText()
    {
        return objectiveText;
    }
    
    public Func<bool> GetLevelFunc()
    {
        return LevelFunc;
    }
    
    public int GetSpawnFrequency()
    {
        return spawnFrequency;
    }
    
    public int GetKillRequirement()
    {
        return killRequirement;
    }
}
