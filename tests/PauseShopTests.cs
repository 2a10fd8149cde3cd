// Tests of the pause menu, shop, stat upgrades, HUD, save and load, volume and menu camera, played
// through the example.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a new game, opens the pause menu with Escape, and drives the shop and stat
/// screens by clicks, checking points, prices and the player's state afterwards. Scores, save files
/// and statics are set directly where a case needs them, and the test that loads them clears them
/// first.
/// </summary>
public class PauseShopTests : GameTest
{
    [Fact]
    public void EscapePausesSavesAndResumes()
    {
        NewGame();
        // Deleted first, so that the check after Escape shows the pause wrote the save.
        File.Delete(Application.persistentDataPath + "/cubeChaos.savedata");
        Press("Escape");
        Assert.True(SaveSystem.SaveDataExists());
        Assert.Equal(0, Time.timeScale);
        var enemy = GameObject.FindGameObjectsWithTag("Enemy")[0].transform;
        Vector3 before = enemy.position;
        Do("run 50");
        // An enemy standing still for 50 frames shows that a time scale of 0 stops play.
        Assert.Equal(before, enemy.position);

        Press("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find<Button>("Resume"));
        Press("Escape");
        // Leaving through Main Menu sets the time scale back to 1.
        Do("click Main Menu", "run 1");
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShopSellsAtHundredPerOwnedAndEquipsWhatIsOwned()
    {
        NewGame();
        Score.SetPoints(250);
        Press("Escape");
        Do("click Shop", "click Next");
        Assert.Equal("100", Find<Text>("PriceText").text);
        // The first Buy pays 100 of the 250 and the button turns to Equip, and the second Buy
        // equips the shot.
        Do("click Buy");
        Assert.Equal((150, "Equip"), (Score.GetPoints(), Find<Button>("Buy").GetComponentInChildren<Text>().text));
        Do("click Buy");
        Assert.Equal(ShotType.scatter, Player.GetShot());

        // back past the first item wraps to the last, now at twice the price, which 150 can't pay
        Do("click Previous", "click Previous");
        Assert.Equal(("power", "200"), (Find<Text>("ItemText").text, Find<Text>("PriceText").text));
        Do("click Buy");
        Assert.Equal(150, Score.GetPoints());
        Assert.False(ShotType.power.IsOwned());

        // Switch moves to abilities, where dash costs 100 with only none owned, so 150 becomes 50.
        Do("click Switch", "click Next", "click Buy", "click Buy");
        Assert.Equal((AbilityType.dash, 50), (Player.GetAbility(), Score.GetPoints()));
    }

    [Fact]
    public void StatUpgradesCostMoreEachTimeAndRefundOnMinus()
    {
        NewGame();
        Score.SetPoints(10);
        Press("Escape");
        Do("click Stats", "click Health/Plus", "click Health/Plus", "click Health/Plus");
        // The three levels cost 1, 2 and 3 points, taking 10 down to 4, and use three of the 100
        // upgrade points. The Minus below refunds the third level's 3.
        Assert.Equal((4, 97, 3f), (Score.GetPoints(), Player.GetStatUpgradePoints(), Find<Slider>("Slider").value));
        Do("click Health/Minus");
        Assert.Equal((7, 98), (Score.GetPoints(), Player.GetStatUpgradePoints()));
        Assert.Equal(2f, Find<Slider>("Slider").value);
        // Two health levels give 25 + 25 × 2 / 75, about 25.67.
        Assert.Equal(25 + 25 * 2 / 75f, Player.GetMaxHealth(), 3);
    }

    [Fact]
    public void StatUpgradesKeepToTheirCaps()
    {
        NewGame();
        Score.SetPoints(100000);
        Assert.False(Player.UpgradeStat(Stat.Speed, -1));
        Assert.True(Player.UpgradeStat(Stat.Speed, 75));
        Assert.False(Player.UpgradeStat(Stat.Speed, 1));
        Assert.False(Player.UpgradeStat(Stat.Health, 26));
        Assert.True(Player.UpgradeStat(Stat.Health, 25));
        // 75 speed levels and 25 health levels use all 100 upgrade points, so rate of fire is
        // refused below without charging points.
        Assert.Equal(0, Player.GetStatUpgradePoints());
        int left = Score.GetPoints();
        Assert.False(Player.UpgradeStat(Stat.RateOfFire, 1));
        Assert.Equal(left, Score.GetPoints());
    }

    [Fact]
    public void HudShowsScoreHealthProgressAbilityAndCursor()
    {
        NewGame();
        var hud = Find<HUD>("UI");
        Assert.Equal("Score: 0\nPoints: 0", Find<Text>("Score").text);
        Assert.Same(hud.crosshairTexture, Cursor.texture);
        Assert.Equal(0.1f, hud.abilityIcon.color.a, 3);

        Player.TakeDamage(3);
        Find<LevelController>("Level").AddKill();
        Do("run 1");
        // Three damage from 25 leaves 22, and one kill of twenty fills 0.05 of the bar.
        Assert.Equal((22f, 0.05f), (hud.hpBar.value, hud.progressBar.value));

        AbilityType.dash.Purchase();
        Player.ChangeAbility(AbilityType.dash);
        Do("run 1");
        // The icon's alpha climbs while the dash recharges and reaches 1 once it is ready.
        Assert.True(hud.abilityIcon.color.a >= 0.1f && hud.abilityIcon.color.a < 0.8f);
        Do("run 150");
        Assert.Equal(1f, hud.abilityIcon.color.a);

        Press("Escape");
        Assert.Null(Cursor.texture);
    }

    [Fact]
    public void ANewPlayerLoadsWhatThePauseSaved()
    {
        NewGame();
        Score.SetPoints(300);
        Press("Escape");
        // Scatter costs 100 and one health level costs 1, so 300 becomes 199 and 100 upgrade
        // points become 99.
        Do("click Shop", "click Next", "click Buy", "click Buy", "click Back", "click Stats", "click Health/Plus");
        Press("Escape");
        // Cleared so the values checked below can only come from the save.
        Score.SetPoints(0);
        PlayerControl.currentMap = 0;

        Host.Start();
        Do("click Play", "run 1");
        Assert.Equal("Map 1", Scene);
        Assert.Equal((ShotType.scatter, 1, 99, 199), (Player.GetShot(), Player.GetStatUpgradeLevel(Stat.Health), Player.GetStatUpgradePoints(), Score.GetPoints()));
    }

    [Fact]
    public void VolumeSlidersKeepTheirValuesAndScaleMusicAsMusic()
    {
        Do("run 1", "slide Master 0.8");
        Host.Start();
        Do("run 1");
        Assert.Equal((0.8f, 1f, 1f), (Find<Slider>("Master").value, Find<Slider>("Music").value, Find<Slider>("Sound").value));
        var music = Find<AudioSource>("Music Player");
        // Music plays at master × master × music, so 0.8 × 0.8 × 1 = 0.64.
        Assert.Equal(0.64f, music.volume, 3);
        Do("slide Music 0.5");
        Assert.Equal(0.8f * 0.8f * 0.5f, music.volume, 3);
        Do("slide Sound 0.1");
        Assert.Equal(0.8f * 0.8f * 0.5f, music.volume, 3);
        NewGame();
        // The player's sound plays at master × sound, 0.8 × 0.1.
        Assert.Equal(0.8f * 0.1f, Player.GetComponent<AudioSource>().volume, 3);
    }

    [Fact]
    public void MenuCameraTurnsFiveDegreesASecond()
    {
        Do("run 50");
        // 50 frames reaching 5 degrees at five degrees a second means each frame here advances a
        // fiftieth of a second.
        Assert.Equal(5f, Find<Camera>("Menu Camera").transform.rotation.eulerAngles.y, 1);
    }
}
