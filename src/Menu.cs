/*
 * Runs the in-game pause overlay, a weapon and ability shop, and a timed announcement banner.
 * Escape toggles pausing through Time.timeScale, and both Pause and Resume call the player's Save
 * first. The shop shows one item at a time from either the weapon list or the ability list, picked
 * by a shared index that wraps around each list, and PurchaseCurrentItem either equips or buys
 * that item before redrawing. Start must cache the shop Text components before CycleShop or Update
 * use them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{

	/// <summary>
	/// Static, so it keeps its value across scene loads; only Pause and Resume change it.
	/// </summary>
	public static bool gameIsPaused = false;

	// Pause menu
	public GameObject menu;
    public GameObject player;
	private PlayerControl playerControl;
	public Image sceneTransition;

	// Container menus
	public GameObject pauseMenu;
	public GameObject shopMenu;
    public GameObject statUpgradeMenu;

	// Shop menu elements
	public GameObject shopPanel;
    public GameObject announcementPanel;
	public Button shopSwitchButton;
	public Button buyButton;
    public Image shopBackgroundIcon;
    public Sprite[] weaponIcons;
    public Sprite[] abilityIcons;
	private Text shopItemText;
	private Text buyButtonText;
	private Text shopSwitchText;
    private Text shopPriceText;

    // Upgrade menu elements
    public Text statPointsText;
    public Text statPriceText;

    /// <summary>
    /// True while the shop shows weapons; ShopSwitch flips it.
    /// </summary>
    private bool weaponMenuActive = true;
	/// <summary>
	/// Set by CycleShop and read by PurchaseCurrentItem to choose between equipping and buying.
	/// </summary>
	private bool currentItemIsOwned;
    /// <summary>
    /// Never wrapped itself and may go negative; Mod wraps it per list, so -1 with three items
    /// selects index 2.
    /// </summary>
    private int activeShopPanel;
    /// <summary>
    /// Seconds left to show the announcement panel. It counts down while above zero; at or below
    /// zero the panel is hidden.
    /// </summary>
    private float announcementTime;

    void Start()
    {

        // Bind buttons to events
        shopSwitchButton.onClick.AddListener(ShopSwitch);
        buyButton.onClick.AddListener(PurchaseCurrentItem);

        // Find shop elements
        shopSwitchText = shopSwitchButton.transform.Find("Text").gameObject.GetComponent<Text>();
        buyButtonText = buyButton.transform.Find("Text").gameObject.GetComponent<Text>();
        shopItemText = shopPanel.transform.Find("ItemText").gameObject.GetComponent<Text>();
        shopPriceText = shopPanel.transform.Find("PriceText").gameObject.GetComponent<Text>();

        playerControl = player.GetComponent<PlayerControl>();



        // Initialize shop
        CycleShop(0);

    }

    void Update()
    {
        // Show or hide pause menu on escape key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameIsPaused)
            {

                Resume();
            }
            else
            {
                Pause();
            }

        }

        // Refreshed every frame; Update still runs while timeScale is 0, so these stay current in
        // the pause menu.
        statPointsText.text = "Stat points: " + playerControl.GetStatUpgradePoints();
        statPriceText.text = "Price: " + playerControl.GetStatUpgradeCost(1);



        if (announcementTime > 0)
        {
            announcementPanel.SetActive(true);
            // Time.deltaTime is scaled by timeScale, so the countdown stops while the game is
            // paused.
            announcementTime -= Time.deltaTime;
        }
        else
        {
            announcementPanel.SetActive(false);
        }
    }

	public void MainMenu () {
      
		// Clears the static pause flag and restores timeScale, which would otherwise carry over
		// into the loaded scene.
		Resume();
		sceneTransition.GetComponent<SceneTransition>().FadeToLevel(0);
	}

	void Pause () {

        playerControl.Save();


		gameIsPaused = true;
		Time.timeScale = 0f;
		menu.SetActive(true);
	}

	public void Resume () {

        playerControl.Save();

		gameIsPaused = false;
		Time.timeScale = 1f;
		// Resets the sub-menus so the next Pause opens on the pause page.
		pauseMenu.SetActive(true);
        shopMenu.SetActive(false);
        statUpgradeMenu.SetActive(false);
		menu.SetActive(false);
	}

    public void Announcement(string levelTextAnnouncement, string objectiveTextAnnouncement)
    {
        announcementPanel.transform.Find("LevelText").gameObject.GetComponent<Text>().text = levelTextAnnouncement;
        announcementPanel.transform.Find("ObjectiveText").gameObject.GetComponent<Text>().text = objectiveTextAnnouncement;
        // Read by Update, which hides the panel after 2.5 unpaused seconds.
        announcementTime = 2.5f;
    }

    // Toggles shop panel, from weapon to ability
    void ShopSwitch()
    {
        weaponMenuActive = !weaponMenuActive;

        // The two lists can differ in length, so selection restarts at the first item.
        activeShopPanel = 0;

        CycleShop(0);

        if (weaponMenuActive)
        {
            // The label names the list that the next click switches to.
            shopSwitchText.text = "Ability";
        }
        else
        {
            shopSwitchText.text = "Weapon";
        }
    }

    public void CycleShop(int amount)
    {
        // A positive or negative step moves through the list; 0 only redraws the current item.
        activeShopPanel += amount;

        string name;
        bool equipped;
		if (weaponMenuActive)
		{
			Shot shot = GetSelectedWeapon();
			equipped = playerControl.GetShot() == shot;
			name = shot.GetName();
			currentItemIsOwned = shot.IsOwned();
			
            // The icon uses the same index, wrapped by the icon array's own length.
            shopBackgroundIcon.sprite = weaponIcons[(int)Mod(activeShopPanel, weaponIcons.Length)];
		}
		else
		{
			Ability ability = GetSelectedAbility();
			equipped = playerControl.GetAbility() == ability;
			name = ability.GetName();
			currentItemIsOwned = ability.IsOwned();

            shopBackgroundIcon.sprite = abilityIcons[(int)Mod(activeShopPanel, abilityIcons.Length)];
        }

        shopItemText.text = name;

        if (currentItemIsOwned)
        {
            if (equipped)
			    buyButtonText.text = "Equipped";
            else
                buyButtonText.text = "Equip";
            shopPriceText.text = "Owned";
        }
        else
        {
            buyButtonText.text = "Buy";
            // Not owned, so the price from GetCurrentItemPrice is shown as plain text.
            shopPriceText.text = GetCurrentItemPrice() + "";
        }
    }

    void PurchaseCurrentItem()
    {
		if (currentItemIsOwned)
		{
			if (weaponMenuActive) {
            	playerControl.ChangeShot(GetSelectedWeapon());
			} else {
				playerControl.ChangeAbility(GetSelectedAbility(), false);
			}
		}
		else
		{
			// The item is marked purchased only if SubtractPoints reports success; otherwise
			// nothing changes.
			if (Score.SubtractPoints(GetCurrentItemPrice()))
			{
				if (weaponMenuActive)
				{
					GetSelectedWeapon().Purchase();
				}
				else
				{
					GetSelectedAbility().Purchase();
				}
			}
		}

        // Redraws so the button and price reflect a new purchase or equip.
        CycleShop(0);
    }

    int GetCurrentItemPrice()
    {
        // Price grows with ownership: owning 2 weapons makes the next one cost 200, and owning
        // none makes it cost 0.
        var price = 100;

        if (weaponMenuActive)
            price *= ShotType.GetNumOfOwnedShots();
        else
            price *= AbilityType.GetNumOfAbilitiesOwned();

        return price;

    }

    private Shot GetSelectedWeapon()
    {
        var shotTypes = ShotType.shotTypes;
        return shotTypes[(int)Mod(activeShopPanel, shotTypes.Length)];
    }

    private Ability GetSelectedAbility()
    {
        var abilityList = AbilityType.abilityTypes;
        return abilityList[(int)Mod(activeShopPanel, abilityList.Length)];
    }

    /// <summary>
    /// Floored modulo that, unlike C#'s %, stays non-negative for positive b: Mod(-1, 3) = -1 - 3 *
    /// floor(-0.33) = -1 + 3 = 2.
    /// </summary>
    private float Mod(float a, float b)
    {
        return a - b * (float)Math.Floor(a/b);
    }

}
