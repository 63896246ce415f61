/*
 * Locks level buttons above the LevelsUnlocked count and starts the game scene for a chosen level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public GameObject mainPanel;
    public GameObject loadingPanel;
    public Button[] levelButtons;

    void Start()
    {
        int levelUnlocked = PlayerPrefs.GetInt("LevelsUnlocked");
        for (int i = 0; i < levelButtons.Length; i++)
        {
            // With LevelsUnlocked at 3, buttons 0 to 3 stay usable; from 4 on each is disabled and
            // its second child replaces its first.
            if (i > levelUnlocked)
            {
                levelButtons[i].interactable = false;
                levelButtons[i].transform.GetChild(0).gameObject.SetActive(false);
                levelButtons[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void OnClickLevel(int level)
    {
        // The game scene reads CurrentLevel on load to choose which level to build.
        PlayerPrefs.SetInt("CurrentLevel", level);
        loadingPanel.SetActive(true);
        SceneManager.LoadSceneAsync("game");
    }

    public void OnClickBack()
    {
        this.gameObject.SetActive(false);
        mainPanel.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(2);
    }
}
