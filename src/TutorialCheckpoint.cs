/*
 * When the player walks in, shows this checkpoint's two messages as a Menu announcement and
 * deactivates itself, so each checkpoint fires once.
 */
using UnityEngine;

public class TutorialCheckpoint : MonoBehaviour
{
    public string bigMessage;
    public string smallMessage;
    public GameObject menuObject;
    private Menu menu;

    void Start()
    {
        menu = menuObject.GetComponent<Menu>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            menu.Announcement(bigMessage, smallMessage);
            gameObject.SetActive(false);
        }
    }
}
