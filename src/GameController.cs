/*
 * Runs one ring-course level. Start reads the chosen level from PlayerPrefs, spawns the bicycle at
 * that level's start marker and instantiates the level prefab. RingEnter then reveals the rings
 * one at a time. A one-second coroutine counts down the level's time and ends the run through
 * GameOver when it reaches zero. GameOver and MissionComplete share the isGameOver and
 * isMissionComplete flags, so whichever fires first blocks the other. MissionComplete pays out
 * only after every ring has been entered: it adds the level's cash to the stored total and may
 * unlock the next level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public GameObject gameplayPanel;
    public GameObject missionCompletePanel;
    public GameObject missionfailPanel;
    public GameObject pausePanel;
    public GameObject infoPanel;

    /// <summary>
    /// Indexed by the stored level number; playerPositions, cashReward and levelTime use the same
    /// index, so each must have an entry for every level that can be played.
    /// </summary>
    public GameObject[] levels;
    public GameObject freeMode;
    public GameObject[] bicycles;
    public GameObject hand;


    public Transform[] playerPositions;


    public Transform currentRingToLookAt;
    public Transform bike;
    public Transform player;
    /// <summary>
    /// The spawned level's last child; its children are the rings, in the order they must be
    /// entered.
    /// </summary>
    Transform rings;
    bool camFlag;

    public Text timerText;
    public Text complimentaryText;

    Animator complimentaryTextAnimator;

    public string[] complimentaryStrings;

    bool isMissionComplete;
    bool isGameOver;

    public int[] cashReward;
    public int[] levelTime;


    int currentLevel;
    int currentBike;
    /// <summary>
    /// Rings entered so far, which is also the index of the next ring RingEnter reveals.
    /// </summary>
    int ringCounter;

    /// <summary>
    /// Cleared by AddBakcForce and set again by EnableHelp half a second later, so the push can
    /// fire at most once per 0.5 s.
    /// </summary>
    bool canHelp = true;

    public static GameController instance;

    void Start()
    {
        // Creating Singleton
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Time scale survives scene loads, so a level entered after pausing would otherwise start
        // frozen at 0.
        Time.timeScale = 1;
        ringCounter = 0;
        isMissionComplete = false;
        isGameOver = false;
        // A missing key reads as 0, so the first level is played when none was chosen.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");

        //Spawn the player
        Vector3 pos = playerPositions[currentLevel].position;
        // Lifts the spawn point one unit above the marker.
        pos.y++;
        GameObject bicycle = Instantiate(bicycles[currentBike],pos, playerPositions[currentLevel].rotation);
        bicycle.SetActive(true);
        bike = bicycle.transform;


        //Spawn the levels
        GameObject level = Instantiate(levels[currentLevel], levels[currentLevel].transform.position, Quaternion.identity);
        level.SetActive(true);
        // The ring container is taken to be the level's last child.
        rings = level.transform.GetChild(level.transform.childCount-1);
        // Only the first ring is visible at start; the rest stay hidden until RingEnter reaches
        // them.
        rings.GetChild(0).gameObject.SetActive(true);
        for (int i = 1; i < rings.childCount; i++)
        {
            rings.GetChild(i).gameObject.SetActive(false);
        }
        currentRingToLookAt = rings.GetChild(0);

        StartCoroutine(TimerCoroutine());

        complimentaryTextAnimator = complimentaryText.GetComponent<Animator>();

        // On the first level a hint hand is shown and DisableHand hides it after five seconds.
        if (currentLevel == 0)
        {
            hand.SetActive(true);
            Invoke("DisableHand", 5f);
        }

        // Hides the bike's second-to-last child at start; RingEnter hides the same child after the
        // last ring.
        bike.GetChild(bike.childCount - 2).gameObject.SetActive(false);
        timerText.transform.parent.gameObject.SetActive(false);

        Instantiate(freeMode);
        // The rider model inside the spawned bike, which CameraSwitch shows and hides.
        player = bike.Find("bicycle_body/char_anim");
    }

    void DisableHand()
    {
        hand.SetActive(false);
    }


    /// <summary>
    /// Counts from levelTime down to 0 inclusive, one second per step. With a time of 60 it shows
    /// 61 values and calls GameOver(0) about 61 seconds in. WaitForSeconds uses scaled time, so
    /// pausing also stops the countdown.
    /// </summary>
    IEnumerator TimerCoroutine()
    {
        var wait = new WaitForSeconds(1);
        for (int i = levelTime[currentLevel]; i >= 0; i--)
        {
            timerText.text = i.ToString();
            yield return wait;
        }
        GameOver(0); //0 is for time over
    }


    /// <summary>
    /// Does nothing after game over. With 3 rings, the first call sets ringCounter to 1 and reveals
    /// ring 1. The third call sets it to 3, which is not below childCount, so no ring is revealed
    /// and the bike's second-to-last child is hidden instead.
    /// </summary>
    public void RingEnter()
    {
        if (isGameOver)
            return;
        ringCounter++;

        // The integer Random.Range excludes its upper bound, so every string can be picked; an
        // empty array would make the index out of range.
        complimentaryText.text = complimentaryStrings[Random.Range(0, complimentaryStrings.Length)];
        complimentaryTextAnimator.SetInteger("state", 1);
        // Two seconds later DisableComplimentaryText moves the animator to state 2.
        Invoke("DisableComplimentaryText", 2);

        if (rings.childCount > ringCounter)
        {
            rings.GetChild(ringCounter).gameObject.SetActive(true);
            currentRingToLookAt = rings.GetChild(ringCounter);
        }
        else
        {
            bike.GetChild(bike.childCount - 2).gameObject.SetActive(false);
        }
    }

    void DisableComplimentaryText()
    {
        complimentaryTextAnimator.SetInteger("state", 2);
    }


    /// <summary>
    /// Reason 0 shows the time-over message, 1 the over-speed message, and any other value the
    /// head-injury message. The text goes to the second child of the fail panel's first child.
    /// StopAllCoroutines halts the countdown.
    /// </summary>
    public void GameOver(int reason)
    {
        if (isMissionComplete || isGameOver)
            return;
        isGameOver = true;
        StopAllCoroutines();
        gameplayPanel.SetActive(false);
        if (reason == 0)
        {
            missionfailPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Oops, You run out of time. Better luck next time.";
        }
        else if (reason == 1)
        {
            missionfailPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Over speed causes injuries. Be careful next time.";
        }
        else
        {
            missionfailPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Head injuries are dangerouse for life. Let's try again.";
        }
        missionfailPanel.SetActive(true);
    }


    /// <summary>
    /// If rings remain, this only flashes the info panel for two seconds. With 5 rings, a call at
    /// ringCounter 4 shows the panel, and a call at 5 pays the reward.
    /// </summary>
    public void MissionComplete()
    {
        if (isMissionComplete || isGameOver)
            return;
        if (ringCounter >= rings.childCount)
        {
            StopAllCoroutines();
            gameplayPanel.SetActive(false);
            isMissionComplete = true;
            // CashEarned accumulates across levels rather than being replaced.
            int reward = PlayerPrefs.GetInt("CashEarned");
            reward += cashReward[currentLevel];
            PlayerPrefs.SetInt("CashEarned", reward);
            missionCompletePanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "Cash Earned: " + cashReward[currentLevel];
            missionCompletePanel.SetActive(true);
            gameplayPanel.SetActive(false);
            int currentUnlockedLevel = PlayerPrefs.GetInt("LevelsUnlocked");
            // Unlocks a level only when the current level is at or above the unlocked count and
            // that count is below 19. With LevelsUnlocked at 3, finishing level 3 stores 4, while
            // finishing level 1 stores nothing.
            if (currentUnlockedLevel < 19 && currentLevel >= currentUnlockedLevel)
            {
                currentUnlockedLevel++;
                PlayerPrefs.SetInt("LevelsUnlocked", currentUnlockedLevel);
            }
        }
        else
        {
            infoPanel.SetActive(true);
            Invoke("DisableInfo", 2f);
        }
    }

    void DisableInfo()
    {
        infoPanel.SetActive(false);
    }

    /// <summary>
    /// A time scale of 0 freezes physics, the countdown and pending Invoke calls until
    /// OnClickResume sets it back to 1.
    /// </summary>
    public void OnClickPause()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        gameplayPanel.SetActive(false);
    }
    public void OnClickResume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        gameplayPanel.SetActive(true);
    }
    public void OnClickHome()
    {
        SceneManager.LoadScene("home");
    }
    public void OnClickReplay()
    {
        SceneManager.LoadScene("game");
    }

    public void OnClickNext()
    {
        // Wraps to level 0 after the last level prefab.
        currentLevel = (currentLevel + 1) % levels.Length;
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        SceneManager.LoadScene("game");
    }


    //Control Button
    public void CameraSwitch()
    {
        // Alternates between showing the rider and showing the bike's last child. camFlag starts
        // false, so the first press hides the rider.
        if (camFlag)
        {
            player.gameObject.SetActive(true);
            bike.GetChild(bike.childCount - 1).gameObject.SetActive(false);
        }
        else
        {
            player.gameObject.SetActive(false);
            bike.GetChild(bike.childCount - 1).gameObject.SetActive(true);
        }

        camFlag = !camFlag;
    }
    /// <summary>
    /// Stops the bike, then pushes it backward and upward with 25000 each, using the default
    /// continuous force mode. canHelp blocks a repeat for 0.5 s.
    /// </summary>
    public void AddBakcForce()
    {
        if (canHelp)
        {
            canHelp = false;
            bike.GetComponent<Rigidbody>().velocity = Vector3.zero;
            bike.GetComponent<Rigidbody>().AddForce(bike.transform.forward * -25000);
            bike.GetComponent<Rigidbody>().AddForce(bike.transform.up * 25000);
            Invoke("EnableHelp", 0.5f);
        }
    }

    void EnableHelp()
    {
        canHelp = true;
    }
}
