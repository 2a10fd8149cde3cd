/*
 * Holds one ability's name and cooldown, both fixed at construction, and an owned flag that
 * Purchase sets and nothing here clears.
 */
using UnityEngine;

public class Ability
{
    private readonly string name;
    private readonly float coolDown;
    private bool owned;


    public Ability(string name, float coolDown, bool owned = false)
    {
        this.name = name;
        this.coolDown = coolDown;
        this.owned = owned;
    }

    public string GetName()
    {
        return name;
    }

    public float GetCooldown()
    {
        return coolDown;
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
