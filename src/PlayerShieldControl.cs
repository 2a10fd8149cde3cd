/*
 * Runs the player's shield as two flags: activationEnabled, when the shield ability is equipped,
 * and activated, when the shield is up and visible. While enabled and down, regenTime counts down
 * each frame and Activate runs at zero. Deactivate, called by PlayerControl.TakeDamage and by the
 * enable and disable switches, hides the shield and restarts the countdown from GetRegenRestTime.
 */
using UnityEngine;

public class PlayerShieldControl : MonoBehaviour
{
    private bool activationEnabled;
    private float regenTime;
    private float regenTimeMultiplier;
    private bool activated = false;

    private MeshRenderer cube;

    public bool IsEnabled()
    {
        return activationEnabled;
    }

    public void Enable()
    {
        // Only the change from disabled to enabled restarts the countdown. Enabling an already
        // enabled shield leaves it up.
        if (!activationEnabled)
        {
            activationEnabled = true;
            Deactivate();
        }
    }

    public void Disable()
    {
        activationEnabled = false;
        Deactivate();
    }


    void Start()
    {
        cube = GetComponent<MeshRenderer>();
        regenTimeMultiplier = 1;
        Deactivate();
    }

    public bool IsActive()
    {
        return activated;
    }

    private void Activate()
    {
        cube.enabled = true;
        activated = true;
    }

    public void Deactivate()
    {
        try
        {
            cube.enabled = false;
        }
        catch
        {
            // cube does not exist, which is fine.
        }
        activated = false;
        // The countdown restarts from the full rest time, the shield ability's cooldown times the
        // multiplier, for example 10 s × 1 = 10 s.
        regenTime = GetRegenRestTime();
    }

    public float GetRegenRestTime()
    {
        return AbilityType.shield.GetCooldown() * regenTimeMultiplier;
    }

    public float GetRegenTime()
    {
        return regenTime;
    }

    public void SetRegenTimeMultiplier(float multiplier)
    {
        regenTimeMultiplier = multiplier;
    }

    void Update()
    {
        regenTime -= Time.deltaTime;
        // While disabled, regenTime keeps falling below zero, but Enable calls Deactivate, which
        // resets it before it is checked again.
        if (activationEnabled && !activated && regenTime <= 0)
        {
            Activate();
        }
    }
}
