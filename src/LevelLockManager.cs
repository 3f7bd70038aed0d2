/*
 * Sets which level selection toggles can be picked, using the unlock flags GameManager stores in
 * PlayerPrefs, preselects the last reachable toggle, and starts levels through the loading scene.
 * Awake reads the flags. Start copies them into levelLocks by level index and applies them, so
 * buttons needs at least ten entries in level order.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelLockManager : MonoBehaviour
{
    public GameObject levelSelectionBTNs;
    public GameObject SelectionPanel;
    public GameObject LevelSelection;
    private int levelTwo;
    private int levelThere;
    private int levelFour;
    private int levelFive;
    private int levelSix;
    private int levelSeven;
    private int levelEight;
    private int levelNine;
    private int levelTen;
    public GameObject[] buttons;

    /// <summary>
    /// Index 0 is never written or read; Start makes the first level's toggle interactable
    /// directly.
    /// </summary>
    private int[] levelLocks = new int[10];

    // Use this for initialization
    void Awake()
    {
        levelTwo = PlayerPrefs.GetInt("levelTwo");
        levelThere = PlayerPrefs.GetInt("levelThere");
        levelFour = PlayerPrefs.GetInt("levelFour");
        levelFive = PlayerPrefs.GetInt("levelFive");
        levelSix = PlayerPrefs.GetInt("levelSix");
        levelSeven = PlayerPrefs.GetInt("levelSeven");
        levelEight = PlayerPrefs.GetInt("levelEight");
        levelNine = PlayerPrefs.GetInt("levelNine");
        levelTen = PlayerPrefs.GetInt("levelTen");
    }

    void Start()
    {
        levelLocks[1] = levelTwo;
        levelLocks[2] = levelThere;
        levelLocks[3] = levelFour;
        levelLocks[4] = levelFive;
        levelLocks[5] = levelSix;
        levelLocks[6] = levelSeven;
        levelLocks[7] = levelEight;
        levelLocks[8] = levelNine;
        levelLocks[9] = levelTen;

        lockUnlock();
        // Skipped when currentLevel is 10, so no toggle is preselected in that case.
        if (PlayerPositionManager.currentLevel != 10)
        {
            ToggleManager();
        }

        // Runs after ToggleManager, so during ToggleManager the first toggle's interactable state
        // is whatever the scene set.
        buttons[0].GetComponent<Toggle>().interactable = true;
    }

    void lockUnlock()
    {
        for (int i = 1; i < levelLocks.Length; i++)
        {
            int num = levelLocks[i];
            if (num == 0)
            {
                Debug.Log("value of num is now  " + num);
                buttons[i].transform.GetComponent<Toggle>().interactable = false;
            }
            else
            {
                buttons[i].transform.GetComponent<Toggle>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Counts the run of interactable toggles starting from the first and turns on the last one in
    /// that run. Example: if toggles 0, 1 and 2 can be picked and toggle 3 cannot, i ends at 3 and
    /// toggle 2 is switched on.
    /// </summary>
    void ToggleManager()
    {
        int i = 0;
        for (int j = 0; j < buttons.Length; j++)
        {
            if (!buttons[j].transform.GetComponent<Toggle>().interactable)
            {
                break;
            }
            i++;
        }
        Debug.Log("What is i: " + i);
        buttons[i - 1].transform.GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Only stores the level index; one of the handlers below loads the loading scene.
    /// </summary>
    public void startLevel(int levelNumber)
    {
        PlayerPositionManager.currentLevel = levelNumber;
        Debug.Log("Start Level/ PlayerPositionManager.currentLevel: " + levelNumber);
    }

    public void GoBtnClick()
    {
        // When FreeMode is 1 the level selection step is skipped and loading starts at once.
        if (PlayerPrefs.GetInt("FreeMode") == 1)
        {
            Application.LoadLevel("loading");
        }
        else
        {
            LevelSelection.SetActive(true);
            SelectionPanel.SetActive(false);
        }
    }

    public void LevelGoBtnClick()
    {
        Application.LoadLevel("loading");
    }

    public void startGameNow()
    {
        Application.LoadLevel("loading");
    }

    public void backToMain()
    {
        Application.LoadLevel("MainMenu");
    }
}
