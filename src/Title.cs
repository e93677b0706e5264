/*
 * Wipes saved prefs unless the tutorial is finished, then sets the language and title flag and
 * loads the current stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    void Awake()
    {
        if (!PlayerPrefsManager.IsFinishTutorial)
        {
            PlayerPrefsManager.DeleteAll();
        }
    }

    void Start()
    {
        PlayerPrefsManager.NowLanguage = "ZH_CH";
        PlayerPrefsManager.IsRunTitle = true;
        SceneManager.LoadScene(PlayerPrefsManager.CurrentStage);
    }
}
