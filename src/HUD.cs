/*
 * Redraws the in-level overlay every frame from the player and the level. It shows the score and
 * points from Score, the ability readiness as the icon's opacity, health on a slider and level
 * progress on a second slider. It also switches the mouse cursor to a crosshair when
 * Menu.gameIsPaused is false and back to the default cursor when it is true. Start caches the
 * components that Update reads, so Start must run before Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    public Texture2D crosshairTexture;
    public GameObject scoreTextBox;
    public GameObject player;
    public GameObject levelElements;
    public Image abilityIcon;
    public Slider hpBar;
    public Slider progressBar;

    private PlayerControl playerControl;
    private LevelController levelController;
    private Text scoreText;
    private Vector2 crosshairCursorHotspot;

    void Start()
    {
        scoreText = scoreTextBox.GetComponent<Text>();

        playerControl = player.GetComponent<PlayerControl>();

        // Scenes with no level elements have no LevelController, so their progress bar is set to
        // zero once and Update never changes it.
        if (levelElements != null)
        {
            levelController = levelElements.GetComponent<LevelController>();
        }
        else
        {
            progressBar.value = 0;
        }

        
        // The hotspot is the texture's centre, so the crosshair sits on the mouse point. The
        // division is on integers, so a 33 by 33 texture gives (16, 16).
        crosshairCursorHotspot = new Vector2(crosshairTexture.width / 2, crosshairTexture.height / 2);
    }

    void Update()
    {

        scoreText.text = "Score: " + Score.GetScore() + "\nPoints: " + Score.GetPoints();
        // Maps a cooldown fraction below 1 to an alpha between 0.1 and 0.8, so a full 1 is clearly
        // brighter than anything still charging. A fraction of 0.5 gives 0.45, and 0, which is
        // also what having no ability returns, gives 0.1.
        float abilityOpacity = playerControl.GetAbilityCooldownPercent();
        if (abilityOpacity < 1)
        {
            abilityOpacity *= 0.7f;
            abilityOpacity += 0.1f;
        }
        abilityIcon.color = new Color(1f, 1f, 1f, abilityOpacity);

        hpBar.maxValue = playerControl.GetMaxHealth();
        hpBar.value = playerControl.GetHealth();
        if (levelController != null)
        {
            progressBar.value = levelController.GetLevelProgress();
        }
        

        // The cursor is set every frame, so it follows pause changes without any event from the
        // menu.
        if (Menu.gameIsPaused)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(crosshairTexture, crosshairCursorHotspot, CursorMode.Auto);
        }
    }
}
