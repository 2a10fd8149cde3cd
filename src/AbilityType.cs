/// <summary>
/// Keeps a fixed set of shared Ability instances and lists them in abilityTypes, whose order is the
/// index order used to export and restore ownership as a bool array. GetAbility matches the exact
/// name and falls back to none, which starts owned, so an unknown name yields an owned
/// zero-cooldown ability, and owned counts include none. LoadOwnedAbilities only sets flags, never
/// clears them, and reads the input by position.
/// </summary>
public static class AbilityType
{
    public static Ability none = new Ability("none", 0.0f, true);
    public static Ability dash = new Ability("dash", 2.5f, false);
    public static Ability shield = new Ability("shield", 10f, false);
    public static Ability bomb = new Ability("bomb", 10f, false);
    public static Ability vortex = new Ability("vortex", 7f, false);

    public static Ability[] abilityTypes =
    {
        none, dash, shield, bomb, vortex
    };

    public static int GetNumOfAbilitiesOwned()
    {
        var ownedAbilities = 0;
        foreach (var ability in abilityTypes)
        {
            if (ability.IsOwned())
            {
                ownedAbilities++;
            }
        }

        return ownedAbilities;
    }

    public static Ability GetAbility(string name)
    {
        foreach (var ability in abilityTypes)
        {
            if (ability.GetName() == name)
            {
                return ability;
            }
        }

        return none;
    }

    public static bool[] GetAbilitiesOwned()
    {
        var abilities = new bool[abilityTypes.Length];
        for (var i = 0; i < abilityTypes.Length; i++)
        {
            abilities[i] = abilityTypes[i].IsOwned();
        }

        return abilities;
    }

    public static void LoadOwnedAbilities(bool[] abilitiesOwned)
    {
        for (var i = 0; i < abilitiesOwned.Length; i++)
        {
            if (abilitiesOwned[i])
            {
                abilityTypes[i].Purchase();
            }
        }
    }
}
