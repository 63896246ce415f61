/*
 * Drives a road construction game whose levels come in blocks of ten. Levels below 10 work on
 * constructionRoad1 and the rest on constructionRoad2, while currentLevel % 10 picks one of ten
 * mission setups. Awake activates the level and its vehicle, points the camera at the vehicle and
 * may add rain. It then shows either the contract panel or typed-out instructions, and invokes the
 * matching MissionN method after 0.1 s. Each mission enables its own props and buttons and may
 * attach DropMud or ChangeMaterial to the vehicle; missions 6 to 8 and 10 start the road in the
 * material the previous mission targets. MissionComplete and MissionFail share flags, so only the
 * first outcome is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject gameplayPanel;
    public GameObject pausePanel;
    public GameObject contractPanel;
    public GameObject instructionsPanel;
    public GameObject missionCompletePanel;
    public GameObject missionFailPanel;

    public GameObject dumperStones;
    public GameObject mudPrefab;
    public GameObject gravelPrefab;
    public GameObject dumperSmokeParticle;
    public GameObject dumperAsphaltParticle;
    public GameObject dumperGravelParticle;
    public GameObject dirt;
    public GameObject gravel;
    public GameObject asphalt;
    public GameObject paint;
    public GameObject waterShower;
    public GameObject rain;

    public GameObject dropButton;
    public GameObject dropButton2;
    public GameObject dropSandButton;
    public GameObject waterShowerButton;
    public GameObject craneControls;

    public GameObject[] levels;
    public GameObject[] levelVehicles;

    [Space]
    public RectTransform hand;

    public Transform constructionRoad1;
    public Transform constructionRoad2;
    /// <summary>
    /// Chosen in Awake. Each child is a road segment whose first child the missions switch on.
    /// </summary>
    Transform constructionRoad;
    [HideInInspector]
    public Transform arrow;
    public Transform vehiclePos;
    public Transform craneFirstLevel;
    public Transform craneSecondLevel;
    public Transform craneThirdLevel;
    public Transform craneFourthLevel;
    public Transform dumperDropPos;

    [Space]
    public Material mudMaterial;
    public Material mudDarkMaterial;
    public Material asphaltMaterial;
    public Material gravelMaterial;
    public Material finalMaterial;

    [Space]
    public Image progressBar;
    public Slider firstSlider;
    public Slider secondSlider;
    public Slider thirdSlider;
    public Slider fourthSlider;

    public RCC_Camera rccCam;

    public Text instructionsText;
    public Text contractText;

    [Space]
    [HideInInspector]
    public bool missionComplete;
    [HideInInspector]
    public bool missionFail;
    [HideInInspector]
    public bool canTriggerEnter;
    [HideInInspector]
    public int currentLevel;

    /// <summary>
    /// Indexed by currentLevel % 10, so ten entries serve both blocks of levels.
    /// </summary>
    public string[] missioninstructions;
    public static GameManager instance;
    /// <summary>
    /// Entry 0 is the contract for levels below 10; entry 1 is the contract for the rest.
    /// </summary>
    public string[] contractString;

    /// <summary>
    /// Tutorial step for the crane hand. Values 0 to 3 move the hand down one slot each as sliders
    /// are used in order; 4 means it is hidden.
    /// </summary>
    int handCount;

    void Awake()
    {
        //Creating Singleton
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // Pause sets the time scale to 0 and a scene reload keeps it, so it is reset here.
        Time.timeScale = 1;
        missionComplete = false;
        missionFail = false;
        progressBar.fillAmount = 0;
        // A missing key reads as 0, so the first level is played when none was chosen.
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");
        if (currentLevel < 10)
        {
            constructionRoad = constructionRoad1;
        }
        else
        {
            constructionRoad = constructionRoad2;
        }

        //Spawn the current level and vehicle
        levels[currentLevel].SetActive(true);
        // The vehicle's last child serves as its guide arrow.
        arrow = levelVehicles[currentLevel].transform.GetChild(levelVehicles[currentLevel].transform.childCount - 1);
        levelVehicles[currentLevel].SetActive(true);
        // The vehicle is placed at the vehiclePos child with the same index as the level, so
        // vehiclePos needs one child per level.
        levelVehicles[currentLevel].transform.position = vehiclePos.GetChild(currentLevel).position;
        levelVehicles[currentLevel].transform.rotation = vehiclePos.GetChild(currentLevel).rotation;
        rccCam.playerCar = levelVehicles[currentLevel].transform;
        // Random.Range(0,2) yields 0 or 1, so rain appears about half the time, parented 30 units
        // above the vehicle.
        if (Random.Range(0,2) == 1)
        {
            GameObject rain = Instantiate(this.rain);
            rain.transform.SetParent(levelVehicles[currentLevel].transform);
            rain.transform.localPosition = new Vector3(0, 30, 0);
        }

        // Levels 0 and 10 open with the contract panel; HideContract then moves on to the
        // instructions.
        if (currentLevel % 10 == 0)
        {
            contractPanel.SetActive(true);
            if (currentLevel < 10)
            {
                contractText.text = contractString[0];
            }
            else
            {
                contractText.text = contractString[1];
            }
        }
        else
        {
            instructionsPanel.SetActive(true);
            StartCoroutine(WriteText());
        }

        // Calls Mission1 to Mission10 by name from currentLevel % 10 + 1; for example, level 13
        // runs Mission4. Invoke finds the method by this string, so the MissionN names must stay
        // as they are.
        Invoke("Mission" + ((currentLevel % 10) + 1), 0.1f);
    }


    /// <summary>
    /// After a one-second pause, types the instruction one character every 0.05 s. The loop runs up
    /// to i == Length, so the last step shows the full string. A 20-character text takes 21 steps,
    /// about 2.05 s in all.
    /// </summary>
    IEnumerator WriteText()
    {
        instructionsText.text = string.Empty;
        yield return new WaitForSeconds(1);
        var wait = new WaitForSeconds(0.05f);
        string str = missioninstructions[currentLevel % 10];
        for (int i = 0; i <= str.Length; i++)
        {
            instructionsText.text = str.Substring(0, i);
            yield return wait;
        }
    }

    public void HideContract()
    {
        contractPanel.SetActive(false);
        instructionsPanel.SetActive(true);
        StartCoroutine(WriteText());
    }

    public void StartGame()
    {
        StopCoroutine("WriteText");
        instructionsPanel.SetActive(false);
        gameplayPanel.SetActive(true);
    }

    //Methods for individual missions.

    void Mission1()
    {
        // The progress bar is shown by enabling its parent.
        progressBar.transform.parent.gameObject.SetActive(true);
    }
    /// <summary>
    /// Enables the crane sliders and points the arrow at the level's first child.
    /// </summary>
    void Mission2()
    {
        craneControls.SetActive(true);
        progressBar.transform.parent.gameObject.SetActive(true);
        arrow.GetComponent<ArrowLookAt>().target = levels[currentLevel].transform.GetChild(0);
        arrow.gameObject.SetActive(true);
    }
    /// <summary>
    /// The arrow leads to dumperDropPos, where DropDumper places the vehicle.
    /// </summary>
    void Mission3()
    {
        dumperStones.SetActive(true);
        dropButton.SetActive(true);
        arrow.GetComponent<ArrowLookAt>().target = dumperDropPos;
        arrow.gameObject.SetActive(true);
    }
    /// <summary>
    /// The vehicle gets a DropMud carrying dirt and dropping mudPrefab, and every road segment's
    /// first child is shown.
    /// </summary>
    void Mission4()
    {
        dirt.SetActive(true);
        dumperSmokeParticle.SetActive(true);
        dropSandButton.SetActive(true);
        DropMud d = levelVehicles[currentLevel].AddComponent<DropMud>();
        d.mudPrefab = mudPrefab;
        d.carriedObj = dirt.transform;
        progressBar.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// With no drop button here, canTriggerEnter is set at once. A mudPrefab copy is laid and
    /// parented on each segment, and the vehicle targets mudMaterial.
    /// </summary>
    void Mission5()
    {
        canTriggerEnter = true;

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            GameObject mud = Instantiate(mudPrefab, constructionRoad.GetChild(i).position, Quaternion.identity);
            mud.transform.parent = constructionRoad.GetChild(i);
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        progressBar.transform.parent.gameObject.SetActive(true);
        ChangeMaterial c = levelVehicles[currentLevel].AddComponent<ChangeMaterial>();
        c.targetMat = mudMaterial;
    }
    /// <summary>
    /// The road starts in mudMaterial and the vehicle targets mudDarkMaterial; the shower button
    /// starts the watering.
    /// </summary>
    void Mission6()
    {
        ChangeMaterial c = levelVehicles[currentLevel].AddComponent<ChangeMaterial>();
        c.targetMat = mudDarkMaterial;
        waterShowerButton.SetActive(true);
        progressBar.transform.parent.gameObject.SetActive(true);

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            constructionRoad.GetChild(i).GetComponent<Renderer>().material = mudMaterial;
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The road starts in mudDarkMaterial. The vehicle carries asphalt and targets asphaltMaterial.
    /// </summary>
    void Mission7()
    {
        dropButton2.SetActive(true);
        dumperAsphaltParticle.SetActive(true);
        asphalt.SetActive(true);
        ChangeMaterial c = levelVehicles[currentLevel].AddComponent<ChangeMaterial>();
        c.targetMat = asphaltMaterial;
        c.carriedObj = asphalt.transform;
        progressBar.transform.parent.gameObject.SetActive(true);

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            constructionRoad.GetChild(i).GetComponent<Renderer>().material = mudDarkMaterial;
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The road starts in asphaltMaterial. The vehicle drops gravelPrefab copies through DropMud
    /// while carrying gravel.
    /// </summary>
    void Mission8()
    {
        dropButton2.SetActive(true);
        dumperGravelParticle.SetActive(true);
        gravel.SetActive(true);
        DropMud d = levelVehicles[currentLevel].AddComponent<DropMud>();
        d.mudPrefab = gravelPrefab;
        d.carriedObj = gravel.transform;
        progressBar.transform.parent.gameObject.SetActive(true);

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            constructionRoad.GetChild(i).GetComponent<Renderer>().material = asphaltMaterial;
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Same setup as Mission5, but it lays gravelPrefab copies and targets gravelMaterial.
    /// </summary>
    void Mission9()
    {
        canTriggerEnter = true;

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            GameObject mud = Instantiate(gravelPrefab, constructionRoad.GetChild(i).position, Quaternion.identity);
            mud.transform.parent = constructionRoad.GetChild(i);
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        progressBar.transform.parent.gameObject.SetActive(true);
        ChangeMaterial c = levelVehicles[currentLevel].AddComponent<ChangeMaterial>();
        c.targetMat = gravelMaterial;
    }
    /// <summary>
    /// The road starts in gravelMaterial. The vehicle carries paint and targets finalMaterial.
    /// </summary>
    void Mission10()
    {
        dropButton2.SetActive(true);

        for (int i = 0; i < constructionRoad.childCount; i++)
        {
            constructionRoad.GetChild(i).GetComponent<Renderer>().material = gravelMaterial;
            constructionRoad.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        paint.SetActive(true);
        progressBar.transform.parent.gameObject.SetActive(true);
        ChangeMaterial c = levelVehicles[currentLevel].AddComponent<ChangeMaterial>();
        c.targetMat = finalMaterial;
        c.carriedObj = paint.transform;
    }


    /// <summary>
    /// The first slider turns its crane joint around Y by the slider value; the other three turn
    /// theirs around X by the negated value. The hand moves down 80 units only when the slider
    /// matching handCount is used, so moving a later slider first leaves the hand in place. The
    /// fourth slider hides the hand.
    /// </summary>
    public void FristSliderValueChange()
    {
        craneFirstLevel.transform.localRotation = Quaternion.Euler(new Vector3(0, firstSlider.value, 0));
        if (handCount == 0)
        {
            handCount++;
            hand.anchoredPosition = new Vector2(hand.anchoredPosition.x, hand.anchoredPosition.y - 80);
        }
    }
    public void SecondSliderValueChange()
    {
        craneSecondLevel.transform.localRotation = Quaternion.Euler(new Vector3(-secondSlider.value, 0, 0));
        if (handCount == 1)
        {
            handCount++;
            hand.anchoredPosition = new Vector2(hand.anchoredPosition.x, hand.anchoredPosition.y - 80);
        }
    }
    public void ThirdSliderValueChange()
    {
        craneThirdLevel.transform.localRotation = Quaternion.Euler(new Vector3(-thirdSlider.value, 0, 0));
        if (handCount == 2)
        {
            handCount++;
            hand.anchoredPosition = new Vector2(hand.anchoredPosition.x, hand.anchoredPosition.y - 80);
        }
    }
    public void FourthSliderValueChange()
    {
        craneFourthLevel.transform.localRotation = Quaternion.Euler(new Vector3(-fourthSlider.value, 0, 0));
        if (handCount == 3)
        {
            handCount++;
            hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When the vehicle's Transport reports isIn, the vehicle snaps to dumperDropPos and
    /// MissionComplete follows after 3 s. Either way the button is hidden, the Drop animation
    /// starts and the box collider on the vehicle's first grandchild is disabled.
    /// </summary>
    public void DropDumper()
    {
        if (levelVehicles[currentLevel].GetComponentInChildren<Transport>().isIn)
        {
            levelVehicles[currentLevel].transform.position = dumperDropPos.position;
            levelVehicles[currentLevel].transform.rotation = dumperDropPos.rotation;
            canTriggerEnter = true;
            Invoke("MissionComplete", 3);
        }
        dropButton.SetActive(false);
        levelVehicles[currentLevel].GetComponentInChildren<Animator>().SetBool("Drop", true);
        levelVehicles[currentLevel].transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Like DropDumper without the position check or the timed completion, and it sets
    /// canTriggerEnter.
    /// </summary>
    public void DropDumper2()
    {
        canTriggerEnter = true;
        dropButton2.SetActive(false);
        levelVehicles[currentLevel].GetComponentInChildren<Animator>().SetBool("Drop", true);
        levelVehicles[currentLevel].transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Same steps as DropDumper2, but hides the sand button instead.
    /// </summary>
    public void DropSand()
    {
        levelVehicles[currentLevel].GetComponentInChildren<Animator>().SetBool("Drop", true);
        canTriggerEnter = true;
        dropSandButton.SetActive(false);
        levelVehicles[currentLevel].transform.GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Sets canTriggerEnter and turns on the shower effect; the button is hidden so it starts only
    /// once.
    /// </summary>
    public void StartWaterShower()
    {
        canTriggerEnter = true;
        waterShower.SetActive(true);
        waterShowerButton.SetActive(false);
    }

    //Ui Buttons 

    public void OnClickPause()
    {
        // Freezing time also stops Invoke calls and scaled waits until OnClickResume; interstitial
        // 1 is requested.
        pausePanel.SetActive(true);
        Time.timeScale = 0;
        gameplayPanel.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(1);
    }

    public void OnClickResume()
    {
        pausePanel.SetActive(false);
        Time.timeScale = 1;
        gameplayPanel.SetActive(true);
    }

    public void OnClickHome()
    {
        // LoadScene finishes on the next frame, so the interstitial request below still runs.
        SceneManager.LoadScene("home");
        ConsoliAds.Instance.ShowInterstitial(2);
    }

    public void OnClickRestart()
    {
        SceneManager.LoadScene("game");
    }

    public void OnClickNext()
    {
        // Wraps modulo 20, so level 19 is followed by level 0.
        currentLevel = (currentLevel + 1) % 20;
        PlayerPrefs.SetInt("CurrentLevel",currentLevel);
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Only the first of completion or failure takes effect. The unlock rule matches
    /// GameController: with LevelsUnlocked at 3, finishing level 3 stores 4, and finishing an
    /// earlier level stores nothing.
    /// </summary>
    public void MissionComplete()
    {
        if (missionComplete || missionFail)
            return;
        missionComplete = true;
        missionCompletePanel.SetActive(true);
        gameplayPanel.SetActive(false);

        //Increasing the Level count
        int currentUnlockedLevel = PlayerPrefs.GetInt("LevelsUnlocked");
        if (currentUnlockedLevel < 19 && currentLevel >= currentUnlockedLevel)
        {
            currentUnlockedLevel++;
            PlayerPrefs.SetInt("LevelsUnlocked", currentUnlockedLevel);
        }
        ConsoliAds.Instance.ShowInterstitial(0);
    }

    /// <summary>
    /// Ignored once either outcome has been reached; otherwise shows the fail panel in place of the
    /// gameplay panel.
    /// </summary>
    public void MissionFail()
    {
        if (missionComplete || missionFail)
            return;
        missionFail = true;
        missionFailPanel.SetActive(true);
        gameplayPanel.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(0);
    }

}
