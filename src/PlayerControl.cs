/*
 * Drives the player: camera-relative movement, yaw aiming at the cursor, bullets, the four
 * abilities, health, stat upgrades, and saving and loading progress. The equipped shot and
 * ability, the stat upgrades and the current map are static fields. They outlive this object
 * across scene loads and are shared with SaveData, MainMenu and EndMenu. Awake runs Load, and Load
 * runs SetInitialStats and then applies the save file, before health is set from the upgraded
 * maximum. Input is read in two places: forces, aim and the speed limit in FixedUpdate, and
 * cooldowns, firing and abilities in Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private Rigidbody body;
    public Camera mainCam;
    private CameraController cameraController;
    private Quaternion cameraRotation;
    public static bool shouldLoad = true; // should load data when the player object is created
    public static int currentMap; // non-tutorial save data map
    public UnityEngine.UI.Image sceneTransition;
    private bool gameOver = false;

    /// <summary>
    /// Static, like the other equipped state, so the loadout carries into the next scene's player.
    /// </summary>
    protected static Shot equippedShot;
    public GameObject bullet;
    public GameObject bulletParent;
    public GameObject shield;
    public GameObject bombRangeDisplay;
    public GameObject bombObject;
    private PlayerShieldControl shieldControl;

    protected static Ability equippedAbility;
    private float health;
    private const float baseHealth = 25f;
    private const float dashDistance = 25f;

    protected static int statUpgradePoints;
    /// <summary>
    /// Holds one level per Stat. UpgradeStat keeps each level between 0 and 75, and the speed,
    /// health, fire-rate and cooldown formulas divide it by 75.
    /// </summary>
    protected static Dictionary<Stat, int> statUpgrades;

    /// <summary>
    /// speed is the force added per held key each physics step. maxSpeed is the velocity cap. Both
    /// scale with the Speed upgrade.
    /// </summary>
    private readonly float speed = 40f;
    private readonly float maxSpeed = 25f;
    /// <summary>
    /// Both cooldowns count down in Update, and a value at or below zero means ready.
    /// </summary>
    private float shotCooldown;
    private float abilityCooldown;

    public Mesh singleShotMesh, scatterShotMesh, rapidShotMesh, explosiveShotMesh, powerShotMesh;
    private Dictionary<Shot, Mesh> weaponTypeMeshes;


    void Awake()
    {
        Load();
        health = GetMaxHealth();
    }

    /// <summary>
    /// Resets every static and cached reference to new-game values: map 2, level 1, 100 stat
    /// points, the single shot, no ability, all upgrades 0. Load calls it before reading the file,
    /// so a missing save leaves exactly these defaults.
    /// </summary>
    void SetInitialStats()
    {
        weaponTypeMeshes = new Dictionary<Shot, Mesh>
        {
            { ShotType.single, singleShotMesh },
            { ShotType.scatter, scatterShotMesh },
            { ShotType.rapid, rapidShotMesh },
            { ShotType.power, powerShotMesh },
            { ShotType.explosive, explosiveShotMesh }
        };

        statUpgrades = new Dictionary<Stat, int>
        {
            { Stat.Health, 0 },
            { Stat.Speed, 0 },
            { Stat.RateOfFire, 0 },
            { Stat.AbilityCooldown, 0 }
        };

        
        abilityCooldown = 0;

        body = GetComponent<Rigidbody>();
        shieldControl = shield.GetComponent<PlayerShieldControl>();
        cameraController = mainCam.GetComponent<CameraController>();

        Score.SetScore(0);
        Score.SetPoints(0);
        // Build index 2 is the first non-tutorial map.
        currentMap = 2;
        LevelController.level = 1;
        statUpgradePoints = 100;
        equippedShot = ShotType.single;
        equippedAbility = AbilityType.none;
    }


    void FixedUpdate()
    {
        // Movement follows the camera's heading. Each WASD key adds its own force, so two held
        // keys push diagonally, and the velocity clamp below limits the combined speed.
        cameraRotation = cameraController.cameraRotation;

        if (Input.GetKey(KeyCode.W))
        {
            body.AddForce(cameraRotation * Vector3.forward * CalculateSpeed());
        }
        if (Input.GetKey(KeyCode.S))
        {
            body.AddForce(cameraRotation * Vector3.back * CalculateSpeed());
        }
        if (Input.GetKey(KeyCode.A))
        {
            body.AddForce(cameraRotation * Vector3.left * CalculateSpeed());
        }
        if (Input.GetKey(KeyCode.D))
        {
            body.AddForce(cameraRotation * Vector3.right * CalculateSpeed());
        }

        Ray cameraRay = mainCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit objectHit;

        // A ray under the cursor that hits an Enemy-tagged object turns the player to face that
        // enemy's centre. Otherwise a second ray that ignores layer 9 gives a point, flattened to
        // y = 0. Only the yaw of either direction is kept, so the player never tilts.
        if (Physics.Raycast(cameraRay, out objectHit))
        {
            Transform target = objectHit.transform;
            if (target.CompareTag("Enemy"))
            {
                Vector3 lookEuler = Quaternion.LookRotation(target.position - transform.position).eulerAngles;
                transform.rotation = Quaternion.Euler(0, lookEuler.y, 0);
            }
            else if (Physics.Raycast(cameraRay, out objectHit, Mathf.Infinity, ~(1 << 9)))
            {
                Vector3 lookEuler = Quaternion.LookRotation(new Vector3(objectHit.point.x, 0, objectHit.point.z) - transform.position).eulerAngles;
                transform.rotation = Quaternion.Euler(new Vector3(0, lookEuler.y, 0));
            }
        }

        // The clamp keeps the direction and cuts the magnitude. With the Speed upgrade at 75,
        // maxSpeed becomes 25 + 0.5 × 25 = 37.5.
        if (body.velocity.magnitude > CalculateMaxSpeed())
        {
            body.velocity = body.velocity.normalized * CalculateMaxSpeed();
        }
        // Falling below y = -25 counts as death.
        if (transform.position.y < -25)
        {
            Die();
        }
    }


    void Update()
    {
        // Both timers keep going below zero while idle. A ready state is any value at or below
        // zero.
        shotCooldown -= Time.deltaTime;
        abilityCooldown -= Time.deltaTime;

        if (abilityCooldown <= 0)
        {
            // The range preview shows only while Space is held with a bomb or vortex equipped. The
            // else branch hides it while the ability is cooling down.
            bombRangeDisplay.SetActive(Input.GetKey(KeyCode.Space) && (equippedAbility == AbilityType.bomb || equippedAbility == AbilityType.vortex));
            if (Input.GetKeyDown(KeyCode.Space) && equippedAbility == AbilityType.dash)
            {
                RaycastHit objectHit;
                // The dash stops 2 units short of anything hit so the player does not land inside
                // it.
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out objectHit, dashDistance, ~(1 << 9)))
                {
                    transform.Translate(Vector3.forward * (objectHit.distance - 2f));
                }
                else
                {
                    transform.Translate(Vector3.forward * dashDistance);
                }
                // After the dash, nearby rigidbodies are knocked away from the landing point.
                GroundPound();
                ResetAbilityCooldown();
            }
            else if ((equippedAbility == AbilityType.bomb || equippedAbility == AbilityType.vortex) && Input.GetKey(KeyCode.Space))
            {
                bombRangeDisplay.SetActive(true);

                if (Input.GetMouseButtonDown(0))
                {

                    // When a shot is ready, setting its cooldown just above zero stops the same
                    // click from also firing a bullet further down this frame. The next frame's
                    // deltaTime removes it.
                    if (shotCooldown <= 0)
                    {
                        shotCooldown = 0.001f;
                    }

                    Bomb(equippedAbility == AbilityType.vortex);
                }
            }
        }
        else
        {
            bombRangeDisplay.SetActive(false);
        }

        // Rapid fires while the button is held, and every other shot fires only on the press
        // frame. Both paths wait for shotCooldown.
        if (equippedShot == ShotType.rapid && shotCooldown <= 0 && Input.GetMouseButton(0))
        {
            SpawnBullet();
            ResetShotCooldown();
        }
        else if (Input.GetMouseButtonDown(0) && shotCooldown <= 0)
        {
            if (equippedShot == ShotType.scatter)
            {
                // Scatter spawns three bullets turned -10, 0 and +10 degrees in yaw. They keep the
                // prefab's scale, and scatter's size is 1.
                for (int i = -1; i <= 1; i++)
                {
                    GameObject b = Instantiate(bullet, transform.position, transform.rotation * Quaternion.Euler(new Vector3(0, 10 * i, 0)), bulletParent.transform);
                    b.GetComponent<BulletControl>().shot = equippedShot;
                    b.SetActive(true);
                }
            }
            else
            {
                SpawnBullet();
            }
            ResetShotCooldown();
        }
    }


    /// <summary>
    /// Scales the bullet evenly by the shot's size, for example 0.5 for rapid, and tags it with the
    /// equipped shot so BulletControl can read its stats.
    /// </summary>
    private void SpawnBullet()
    {
        GameObject b = Instantiate(bullet, transform.position, transform.rotation, bulletParent.transform);
        float bSize = equippedShot.GetSize();
        b.transform.localScale = new Vector3(bSize, bSize, bSize);
        b.GetComponent<BulletControl>().shot = equippedShot;
        b.SetActive(true);
    }

    /// <summary>
    /// Gives every rigidbody within 10 units, other than the player's own body, a 75-impulse
    /// explosion push with no upward modifier.
    /// </summary>
    private void GroundPound()
    {
        foreach (Collider nearbyObject in Physics.OverlapSphere(transform.position, 10f))
        {
            Rigidbody r = nearbyObject.GetComponent<Rigidbody>();

            if (r != null && r != body)
            {
                r.AddExplosionForce(75f, transform.position, 10f, 0, ForceMode.Impulse);
            }
        }
    }

    private void Bomb(bool isVortex = false)
    {
        // Spawned 2 units above the player and facing the player's heading, so the relative
        // forward force below throws it the way the player is aiming.
        GameObject bomb = Instantiate(bombObject, transform.position + Vector3.up * 2f, transform.rotation);
        bomb.GetComponent<BombControl>().isVortex = isVortex;

        // throw toward the cursor, clamped to the bomb's range
        float throwDist = BombControl.maxThrowDist;
        Ray cameraRay = mainCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit objectHit;
        if (Physics.Raycast(cameraRay, out objectHit, Mathf.Infinity, ~(1 << 9)))
        {
            throwDist = Vector3.Distance(transform.position, objectHit.point);
            if (throwDist > BombControl.maxThrowDist)
            {
                throwDist = BombControl.maxThrowDist;
            }
            else if (throwDist < BombControl.minThrowDist)
            {
                throwDist = BombControl.minThrowDist;
            }
        }


        // Force grows with distance to the power 1.4, from 500 up to 1700 at maxThrowDist. At half
        // the maximum distance, 0.5^1.4 ≈ 0.379, which gives about 955. If the ray misses,
        // throwDist stays at the maximum, so the force is 1700.
        float explosiveForce = 500f + ((Mathf.Pow(throwDist, 1.4f) / Mathf.Pow(BombControl.maxThrowDist, 1.4f)) * 1200f);
        bomb.GetComponent<Rigidbody>().AddRelativeForce(0, 0, explosiveForce);
        ResetAbilityCooldown();
    }

    /// <summary>
    /// A null shot is ignored. Otherwise the mesh of both the player and the shield changes to that
    /// shot's mesh, and the new shot's full cooldown starts, so switching cannot be used to fire at
    /// once.
    /// </summary>
    public void ChangeShot(Shot shot)
    {
        if (shot != null)
        {
            GetComponent<MeshFilter>().mesh = weaponTypeMeshes[shot];
            shield.GetComponent<MeshFilter>().mesh = weaponTypeMeshes[shot];
            equippedShot = shot;
            ResetShotCooldown();
        }
    }
    
    public void DelayShot(float amount)
    {
        shotCooldown += amount;
    }

    /// <summary>
    /// Re-equipping the same shield only re-enables it when manualShieldOverride is set, which Load
    /// does after reading a save.
    /// </summary>
    public void ChangeAbility(Ability ability, bool manualShieldOverride = false)
    {
        // Only a real change of ability does anything here. Changing to a non-shield ability turns
        // the shield off and starts that ability's cooldown.
        if (equippedAbility != ability)
        {
            equippedAbility = ability;
            if (ability == AbilityType.shield)
            {
                shieldControl.Enable();
            }
            else
            {
                shieldControl.Disable();
                ResetAbilityCooldown();
            }
        }
        else if (ability == AbilityType.shield && manualShieldOverride)
        {
            shieldControl.Enable();
        }
    }


    public float GetHealth()
    {
        return health;
    }

    /// <summary>
    /// Each upgrade level adds 1/75 of the base health. Level 30 gives 25 + 10 = 35, and level 75
    /// gives 50.
    /// </summary>
    public float GetMaxHealth()
    {
        return baseHealth + baseHealth * (statUpgrades[Stat.Health] / 75f);
    }

    public Shot GetShot()
    {
        return equippedShot;
    }

    public Ability GetAbility()
    {
        return equippedAbility;
    }


    /// <summary>
    /// A Speed level of 75 adds up to 50%, so 40 becomes 60.
    /// </summary>
    private float CalculateSpeed()
    {
        return speed + 0.5f * (speed * (statUpgrades[Stat.Speed] / 75f));
    }

    private float CalculateMaxSpeed()
    {
        return maxSpeed + 0.5f * (maxSpeed * (statUpgrades[Stat.Speed] / 75f));
    }

    /// <summary>
    /// A RateOfFire level of 75 cuts the cooldown by up to 25%. Single's 0.33 s then becomes 0.2475
    /// s.
    /// </summary>
    private void ResetShotCooldown()
    {
        float baseCooldown = equippedShot.GetCooldown();
        shotCooldown = (baseCooldown - 0.25f * (baseCooldown * (statUpgrades[Stat.RateOfFire] / 75f)));
    }

    /// <summary>
    /// An AbilityCooldown level of 75 halves a non-shield cooldown. The shield uses the shield's
    /// own regen rest time instead, which this stat does not change.
    /// </summary>
    private float CalculateAbilityCooldown()
    {
        float equippedAbilityCooldown = equippedAbility.GetCooldown();

        if (equippedAbility != AbilityType.shield)
        {
            return equippedAbilityCooldown - 0.5f * (equippedAbilityCooldown * (statUpgrades[Stat.AbilityCooldown] / 75f));
        }
        else
        {
            return shieldControl.GetRegenRestTime();
        }
    }

    private void ResetAbilityCooldown()
    {
        abilityCooldown = CalculateAbilityCooldown();
    }

    /// <summary>
    /// Gives the fraction of the cooldown already passed, from 0 to 1. With no ability it is 0. The
    /// shield's remaining time comes from its regen countdown. Example: 2 s left of an 8 s cooldown
    /// gives 1 - 2/8 = 0.75.
    /// </summary>
    public float GetAbilityCooldownPercent()
    {
        if (equippedAbility == AbilityType.none) { return 0; }
        float cooldown;
        if (equippedAbility == AbilityType.shield)
        {
            cooldown = shieldControl.GetRegenTime();
        }
        else
        {
            cooldown = abilityCooldown;
        }

        if (cooldown <= 0) { return 1; }

        return (1 - (cooldown / CalculateAbilityCooldown()));
    }


    /// <summary>
    /// All checks are made before anything changes: the stat points cover the amount, the remaining
    /// points stay at or below 100, and the level stays between 0 and 75. The points purchase is
    /// tested last, and because &amp;&amp; stops at the first false check, points are only taken
    /// when every other check passes. A negative amount lowers the level, and its negative cost
    /// gives points back.
    /// </summary>
    public bool UpgradeStat(Stat stat, int amount)
    {
        if (statUpgradePoints >= amount && (statUpgradePoints - amount <= 100) && statUpgrades[stat] + amount <= 75 && statUpgrades[stat] + amount >= 0 && Score.SubtractPoints(GetStatUpgradeCost(amount)))
        {
            statUpgradePoints -= amount;
            statUpgrades[stat] += amount;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each spent stat point costs one more than the one before. The cost is the average of the
    /// first and last used counts times the amount, and the cast drops any fraction. With 100
    /// points left and amount 5: used 1, final 6, (1 + 6) / 2 × 5 = 17.5, charged as 17.
    /// </summary>
    public int GetStatUpgradeCost(int amount)
    {
        int pointsUsed = 101 - statUpgradePoints;
        int finalUsedPoints = pointsUsed + amount;
        return (int)((pointsUsed + finalUsedPoints) / 2f * amount);
    }

    public int GetStatUpgradePoints()
    {
        return statUpgradePoints;
    }

    public int GetStatUpgradeLevel(Stat stat)
    {
        return statUpgrades[stat];
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Explosion"))
        {
            // An explosion hurts the player by the explosive shot's damage, 3, and a bomb hurts by
            // ShotType.bombDamage, 5.
            TakeDamage(ShotType.explosive.GetDamage());
        }
        else if (other.CompareTag("Bomb"))
        {
            TakeDamage(ShotType.bombDamage);
        }
    }

    /// <summary>
    /// Saves progress first, then heals, capped at the maximum. At 20 of 25, healing 10 gives 25.
    /// </summary>
    public void RegenHealth(int amount)
    {
        Save();
        health += amount;
        if (health > GetMaxHealth())
        {
            health = GetMaxHealth();
        }
    }

    /// <summary>
    /// An active shield takes the whole hit and goes down, which restarts its regen countdown.
    /// Health is only lost when no shield is up.
    /// </summary>
    public void TakeDamage(float amount)
    {
        if (shieldControl.IsActive())
        {
            shieldControl.Deactivate();
        }
        else
        {
            health -= amount;
            if (health <= 0)
            {
                Die();
            }
        }
        
    }

    private void Die()
    {
        // gameOver stops a second death, a win after a death, or a death after a win, from saving
        // again and starting another transition.
        if (!gameOver)
        {
            gameOver = true;
            Save();
            EndMenu.won = false;
            sceneTransition.GetComponent<SceneTransition>().FadeToLevel(-1, "End");
        }
    }

    public void Win()
    {
        if (!gameOver)
        {
            gameOver = true;
            // After a win the next play starts again at the first map.
            currentMap = 2;
            Save();
            EndMenu.won = true;
            sceneTransition.GetComponent<SceneTransition>().FadeToLevel(-1, "End");
        }
    }

    public void Save()
    {
        if (shouldLoad) // the only way that the player should save during the original load is if it is a new game being loaded from a menu
        {
            Load();
        }
        // Holds a snapshot of the static progress together with the owned flags from ShotType and
        // AbilityType.
        SaveSystem.SavePlayer(new SaveData(currentMap, LevelController.level, statUpgradePoints, Score.GetScore(), Score.GetPoints(), equippedShot, equippedAbility, ShotType.GetShotsOwned(), AbilityType.GetAbilitiesOwned(), statUpgrades));
    }

    public void Load()
    {
        // Defaults come first, so with no save file every value below stays at new-game state.
        SetInitialStats();

        SaveData data = SaveSystem.LoadPlayer();
        bool dataExists = (data != null);

        if (dataExists)
        {
            Score.SetScore(data.score);
            Score.SetPoints(data.points);

            currentMap = data.map;
            LevelController.level = data.level;
            statUpgradePoints = data.statPoints;

            // GetShot returns single for a name it does not know.
            equippedShot = ShotType.GetShot(data.shotName);
            equippedAbility = AbilityType.GetAbility(data.abilityName);

            ShotType.LoadOwnedShots(data.shotsOwned);
            AbilityType.LoadOwnedAbilities(data.abilitiesOwned);

            // The indexes follow the order of the array in SaveData's constructor: Health, Speed,
            // RateOfFire, AbilityCooldown.
            statUpgrades[Stat.Health] = data.statUpgradeValues[0];
            statUpgrades[Stat.Speed] = data.statUpgradeValues[1];
            statUpgrades[Stat.RateOfFire] = data.statUpgradeValues[2];
            statUpgrades[Stat.AbilityCooldown] = data.statUpgradeValues[3];
        }

        // Passing dataExists lets a saved shield be switched on again even though equippedAbility
        // already equals it. ChangeShot applies the shot's mesh and sets its cooldown.
        ChangeAbility(equippedAbility, dataExists);
        ChangeShot(equippedShot);


        // Cleared so later Save calls write the current state instead of reloading first.
        shouldLoad = false;
    }
    
}
