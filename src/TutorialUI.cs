/*
 * Walks the player through the UI as a chain of steps on a single Next button. Each step sets the
 * info text, may show a pointer arrow, and swaps the button's listener for the next step, so
 * presses advance strictly in order. Meanwhile Update pins the player's pose every frame, calls
 * DelayShot with the frame time, and hides all arrows on any left click. The game is flagged as
 * paused at start and unflagged at the escape step; Done resumes through Menu and deactivates the
 * tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    public Text infoBox;
    public Button nextButton;

    public GameObject menu;
    private Menu menuController;

    public Transform player;
    private PlayerControl playerControl;
    private Vector3 playerPos;
    private Quaternion playerRot;

    public Image[] arrows;

    // Update is called once per frame
    void Update()
    {
        // Rewriting position and rotation every frame holds the player at the start pose whatever
        // the input does.
        player.rotation = playerRot;
        player.transform.position = playerPos;
        playerControl.DelayShot(Time.deltaTime);

        // Pressing Next also clears the arrows, because the press registers on mouse down and the
        // button fires on release. So after each step only the arrow that step shows is visible.
        if (Input.GetMouseButtonDown(0)) ClearArrows();
    }

    void Start()
    {
        Menu.gameIsPaused = true;
        menuController = menu.GetComponent<Menu>();
        // This is the pose Update holds the player at for the whole tutorial.
        playerPos = new Vector3(-0.4f, 3, -2.28f);
        playerRot = Quaternion.Euler(Vector3.zero);
        playerControl = player.GetComponent<PlayerControl>();
        Intro();   
    }

    void Intro()
    {
        infoBox.text = "this is a tutorial for the menu and ui, click next to continue";
        // Intro only adds a listener; each later step first calls RemoveAllListeners, so one press
        // fires exactly one step.
        nextButton.onClick.AddListener(Score);
    }

    void Score()
    {
        arrows[0].gameObject.SetActive(true);
        infoBox.text = "get score and points by killing enemies and spend points in the shop";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Health);
    }

    void Health()
    {
        arrows[1].gameObject.SetActive(true);
        infoBox.text = "this is your health bar, you die when it gets too low";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Progress);
    }

    void Progress()
    {
        arrows[2].gameObject.SetActive(true);
        infoBox.text = "this is your progress bar, it shows how far through a level you are";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Ability);
    }

    void Ability()
    {
        arrows[3].gameObject.SetActive(true);
        infoBox.text = "this is your ability cooldown indicator, it shows when you can use your ability";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(PressEscape);
    }

    void PressEscape()
    {
        // The pause flag set in Start is cleared from this step on, just before the text asks for
        // escape.
        Menu.gameIsPaused = false;
        infoBox.text = "press escape";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(PauseMenuInfo);
    }

    void PauseMenuInfo()
    {
        infoBox.text = "this is the pause menu, you can access it any time by pressing esc to pause the game";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Shop);
    }

    void Shop()
    {
        arrows[4].gameObject.SetActive(true);
        infoBox.text = "click here to go to the shop";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(ShopInfo);
    }

    void ShopInfo()
    {
        infoBox.text = "this is the shop, here you can purchase and equip weaopns and abilities";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(BrowseShop);
    }

    void BrowseShop()
    {
        // Arrows are picked by array slot, not by step order: this step shows slots 7 and 8 and
        // the next shows slot 5, so the inspector order of arrows must match these indices.
        arrows[7].gameObject.SetActive(true);
        arrows[8].gameObject.SetActive(true);
        infoBox.text = "click these to cycle the shop and see different things that can be bought and equipped";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(AbilityWeaponSwitcher);
    }

    void AbilityWeaponSwitcher()
    {
        arrows[5].gameObject.SetActive(true);
        infoBox.text = "click this to go between abilities and weapons in the shop";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Stats);
    }

    void Stats()
    {
        arrows[6].gameObject.SetActive(true);
        infoBox.text = "click here to go to the stat upgrade menu";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(StatTypes);
    }

    void StatTypes()
    {
        infoBox.text = "the stats you can upgrade from left to right are health, speed, rate of fire, and ability regen";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(StatUpgrading);
    }

    void StatUpgrading()
    {
        infoBox.text = "press the plus and minus to change the upgrade of certain stats";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(MaxStatUpgrade);
    }

    void MaxStatUpgrade()
    {
        infoBox.text = "you only get 100 stat upgrade points so spend them wisely";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(FinalMessage);
    }

    void FinalMessage()
    {
        infoBox.text = "that is the ui tutorial over, press next to move onto the gameplay tutorial";
        nextButton.onClick.RemoveAllListeners();
        nextButton.onClick.AddListener(Done);
    }

    void Done()
    {
        // After Menu resumes, the tutorial object is deactivated, which also stops Update from
        // pinning the player.
        menuController.Resume();
        gameObject.SetActive(false);
    }

    void ClearArrows()
    {
        foreach (Image im in arrows) im.gameObject.SetActive(false);
    }
}
