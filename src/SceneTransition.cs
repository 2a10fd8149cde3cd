using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransition : MonoBehaviour
{
    public Animator animator;
    int levelToLoadInt;
    string levelToLoadStr;

    /// <summary>
    /// Pass either a build index or a scene name. An index of -1 means the name is used.
    /// </summary>
    public void FadeToLevel(int levelInt = -1, string levelStr = "")
    {
        levelToLoadInt = levelInt;
        levelToLoadStr = levelStr;
        animator.SetTrigger("FadeOut");
    }

    /// <summary>
    /// Loads the scene stored by FadeToLevel once the fade is done; the fade-out animation's event
    /// calls it.
    /// </summary>
    public void FadeComplete()
    {
        if (levelToLoadInt != -1)
            SceneManager.LoadScene(levelToLoadInt);
        else
            SceneManager.LoadScene(levelToLoadStr);
    }
}
