/// <summary>
/// Stats the player can upgrade; each StatUpgradeMenu targets one.
/// </summary>
public enum Stat
{
    Health, Speed, RateOfFire, AbilityCooldown
}
