/*
 * Ties a Plus button, a Minus button and a Slider, found as children by those names, to one player
 * stat. Each click asks the player to change that stat's level by one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StatUpgradeMenu : MonoBehaviour
{
    public Stat stat;
    public GameObject player;
    private PlayerControl playerControl;
    private Button plus;
    private Button minus;
    private Slider slider;

    void Start()
    {
        playerControl = player.GetComponent<PlayerControl>();

        plus = transform.Find("Plus").gameObject.GetComponent<Button>();
        minus = transform.Find("Minus").gameObject.GetComponent<Button>();
        slider = transform.Find("Slider").gameObject.GetComponent<Slider>();

        slider.value = playerControl.GetStatUpgradeLevel(stat);

        plus.onClick.AddListener(IncreaseStat);
        minus.onClick.AddListener(DecreaseStat);
    }

    void IncreaseStat()
    {

        playerControl.UpgradeStat(stat, 1);
        // The slider is read back from the player, so it shows whatever level the player accepted.
        slider.value = playerControl.GetStatUpgradeLevel(stat);
    }

    void DecreaseStat()
    {
        playerControl.UpgradeStat(stat, -1);
        slider.value = playerControl.GetStatUpgradeLevel(stat);
    }
}
