/// <summary>
/// Defines a weapon's fixed stats (damage, speed, name, cooldown, size) together with one
/// changeable owned flag, and ShotType keeps one shared instance of each weapon. PlayerControl
/// reads the equipped instance for cooldowns and bullet size, and BulletControl receives it through
/// the shot field. Ownership is saved through GetShotsOwned and restored through LoadOwnedShots.
/// Both go by position in shotTypes, so that array's order is the save format. GetShot turns a
/// saved name back into an instance and falls back to single when no name matches.
/// </summary>
public class Shot
{
    private readonly float damage;
    private readonly int speed;
    private readonly string name;
    private readonly float coolDown;
    private readonly float size;
    private bool owned;

    public Shot(float damage, int speed, string name, float coolDown, float size, bool owned = false)
    {
        this.damage = damage;
        this.speed = speed;
        this.name = name;
        this.coolDown = coolDown;
        this.size = size;
        this.owned = owned;
    }

    public float GetDamage()
    {
        return damage;
    }

    public int GetSpeed() 
    { 
        return speed; 
    }

    public string GetName()
    {
        return name;
    }

    public float GetCooldown()
    {
        return coolDown;
    }

    public float GetSize()
    {
        return size; 
    }

    public bool IsOwned()
    {
        return owned;
    }

    public void Purchase()
    {
        owned = true;
    }
}

public static class ShotType
{

    /// <summary>
    /// Constructor order is damage, speed, name, cooldown in seconds, size. Only single starts out
    /// owned.
    /// </summary>
    public static Shot single = new Shot(1f, 2000, "single", 0.33f, 1f, true);
    public static Shot scatter = new Shot(1f, 2000, "scatter", 0.5f, 1f, false);
    public static Shot rapid = new Shot(0.5f, 2000, "rapid", 0.2f, 0.5f, false);
    public static Shot explosive = new Shot(3f, 1500, "explosive", 2.5f, 1.3f, false);
    public static Shot power = new Shot(3f, 2500, "power", 1f, 0.8f, false);

    /// <summary>
    /// PlayerControl uses this when a Bomb-tagged trigger hits the player.
    /// </summary>
    public static float bombDamage = 5f;

    /// <summary>
    /// The position of each shot here is its index in the saved owned array.
    /// </summary>
    public static Shot[] shotTypes = { single, scatter, rapid, explosive, power };

    public static int GetNumOfOwnedShots()
    {
        int numOfOwnedShots = 0;
        foreach (Shot shot in shotTypes)
        {
            if (shot.IsOwned())
            {
                numOfOwnedShots++;
            }
        }
        return numOfOwnedShots;
    }

    public static Shot GetShot(string name)
    {
        foreach (Shot shot in ShotType.shotTypes)
        {
            if (shot.GetName() == name)
            {
                return shot;
            }
        }
        return single;
    }

    public static bool[] GetShotsOwned()
    {
        bool[] shotsOwned = new bool[shotTypes.Length];
        for (int i = 0; i < shotTypes.Length; i++)
        {
            shotsOwned[i] = shotTypes[i].IsOwned();
        }
        return shotsOwned;
    }

    /// <summary>
    /// Only true entries change anything, so a false entry never takes away a shot that is already
    /// owned. The loop runs over the saved array's length.
    /// </summary>
    public static void LoadOwnedShots(bool[] shotsOwned)
    {
        for (int i = 0; i < shotsOwned.Length; i++)
        {
            if (shotsOwned[i])
            {
                shotTypes[i].Purchase();
            }
        }
    }
}
