// Tests of the save file: SaveSystem's round trip of every SaveData field, and its binder seen
// through the menu.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests : GameTest
{
    [Fact]
    public void EveryFieldComesBackFromTheSaveFile()
    {
        var stats = new Dictionary<Stat, int> { { Stat.Health, 4 }, { Stat.Speed, 3 }, { Stat.RateOfFire, 2 }, { Stat.AbilityCooldown, 1 } };
        SaveSystem.SavePlayer(new SaveData(3, 4, 90, 120, 70, ShotType.power, AbilityType.vortex,
            new[] { true, false, true, false, true }, new[] { true, false, false, true, true }, stats));

        SaveData loaded = SaveSystem.LoadPlayer();

        Assert.Equal((3, 4, 90, 120, 70), (loaded.map, loaded.level, loaded.statPoints, loaded.score, loaded.points));
        Assert.Equal(("power", "vortex"), (loaded.shotName, loaded.abilityName));
        Assert.Equal(new[] { true, false, true, false, true }, loaded.shotsOwned);
        Assert.Equal(new[] { true, false, false, true, true }, loaded.abilitiesOwned);
        Assert.Equal(new[] { 4, 3, 2, 1 }, loaded.statUpgradeValues);
    }

    [Fact]
    public void AFileOfAnotherTypeIsRefused()
    {
        string path = Application.persistentDataPath + "/cubeChaos.savedata";
        // an allowed type that is not a save reads as no save
        using (var stream = File.Create(path)) new BinaryFormatter().Serialize(stream, "text");
        Assert.Null(SaveSystem.LoadPlayer());

        // another type is refused: the menu's Play prints the refusal and the menu stays
        using (var stream = File.Create(path)) new BinaryFormatter().Serialize(stream, new List<int> { 1 });
        Assert.Contains("SerializationException: Unexpected type in save data", Do("click Play"));
        Assert.Equal("Menu", Scene);
        Do("click Delete");
        NewGame();
        Assert.Equal("Map 1", Scene);
    }
}
