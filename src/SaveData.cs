/*
 * Holds the player's progress in a serializable form that SaveSystem writes and PlayerControl.Load
 * reads. The shot and ability are kept by name, and load looks them up again by that name. The
 * owned flags are index-aligned with the shot and ability type arrays. The four stat levels sit in
 * an int array in a fixed order.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{

    // level progress (for saving/loading a game)
    public readonly int map;
    public readonly int level;
    public readonly int statPoints;

    // victory points
    public readonly int score;

    // upgrade points
    public readonly int points;

    // active loadouts
    public readonly string shotName;
    public readonly string abilityName;

    // owned gear
    public readonly bool[] shotsOwned;
    public readonly bool[] abilitiesOwned;

    // stat upgrades
    public readonly int[] statUpgradeValues;

    public SaveData(int currentMap, int currentLevel, int statUpgradePoints, int score, int points, Shot equippedShot, Ability equippedAbility, bool[] shotsOwned, bool[] abilitiesOwned, Dictionary <Stat, int> statUpgrades)
    {

        map = currentMap;
        level = currentLevel;
        statPoints = statUpgradePoints;

        this.score = score;
        this.points = points;

        // Stored as names. PlayerControl.Load maps them back through ShotType.GetShot and
        // AbilityType.GetAbility.
        shotName = equippedShot.GetName();
        abilityName = equippedAbility.GetName();

        // Stores the given arrays themselves. GetShotsOwned builds a new array on each call.
        this.shotsOwned = shotsOwned;
        this.abilitiesOwned = abilitiesOwned;

        // The order Health, Speed, RateOfFire, AbilityCooldown must match the indexes
        // PlayerControl.Load reads.
        statUpgradeValues = new int[]{ statUpgrades[Stat.Health], statUpgrades[Stat.Speed], statUpgrades[Stat.RateOfFire], statUpgrades[Stat.AbilityCooldown] };

    }
}
