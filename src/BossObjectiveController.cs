/*
 * A trigger marker that hides itself at start and, when an object tagged Player enters it, sets
 * playerTouching and hides itself again.
 */
using UnityEngine;

public class BossObjectiveController : MonoBehaviour
{
    public bool playerTouching;

    // Start is called before the first frame update
    void Start()
    {
        playerTouching = false;
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerTouching = true;
            gameObject.SetActive(false);
        }
    }
}
