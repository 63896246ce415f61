/*
 * Drives the game scene level by level, saving CurrentLevel before each load, and fires trigger,
 * slider and button commands to check each mission's rules. These cover the stone bar, the crane
 * sliders, the timed dumper drop, sand and surface passes over 22 road segments, the water shower,
 * pausing, the end buttons, wrap-around after level 19 and unlock bookkeeping.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// CurrentLevel is saved before Host.Start so that the scene loads that level; the 0.2-second
    /// wait runs the start-up frames before the manager is returned.
    /// </summary>
    static GameManager Play(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Host.Start("game");
        Do("wait 0.2");
        return GameManager.instance;
    }

    static void PassRoad(string vehicle)
    {
        // Enters trigger0 through trigger21 in order, one for each road segment that the checks
        // below index 0 to 21.
        for (int i = 0; i < 22; i++) Do(vehicle + " OnTriggerEnter trigger" + i);
    }

    [Fact]
    public void LevelStartTypesTheMissionsInstructions()
    {
        var game = Play(3);
        Assert.Equal(game.vehiclePos.GetChild(3).position.x, Find("vehicle").transform.position.x);
        Assert.Same(Find("vehicle").transform, Get<RCC_Camera>("rccCam").playerCar);
        Do("wait 1.5");
        var typed = Get<Text>("instructionsText").text;
        Assert.StartsWith(typed, game.missioninstructions[3]);
        // After 1.5 seconds only part of the instruction is typed: a prefix at least one character
        // long and shorter than the whole text. After StartGame, the text no longer changes.
        Assert.InRange(typed.Length, 1, game.missioninstructions[3].Length - 1);
        Do("GameManager StartGame", "wait 1");
        Assert.Equal(typed, Get<Text>("instructionsText").text);
        Assert.NotNull(Find("gameplayPanel"));
        Assert.Null(Find("instructionsPanel"));
        Assert.NotNull(Find("dropSandButton"));
    }

    [Fact]
    public void FirstLevelsShowTheContract()
    {
        var game = Play(10);
        Assert.Equal(game.contractString[1], Get<Text>("contractText").text);
        Do("GameManager HideContract");
        Assert.Null(Find("contractPanel"));
        Assert.NotNull(Find("instructionsPanel"));
    }

    [Fact]
    public void Mission1StonesFillTheBar()
    {
        var game = Play(0);
        Do("dropZone OnTriggerEnter stone1");
        // Each of the three stones adds a third to the bar, so one stone gives 1/3 and the third
        // stone completes the mission.
        Assert.Equal(1f / 3, game.progressBar.fillAmount);
        Assert.Null(Find("stone1"));
        Do("dropZone OnTriggerEnter stone2", "dropZone OnTriggerEnter stone3");
        Assert.NotNull(Find("missionCompletePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void Mission2CraneSlidersAndLoads()
    {
        var game = Play(1);
        Do("firstSlider value 30", "secondSlider value 20");
        // Quaternions compare field by field with exact floats, so the expectation uses the same
        // Euler call: a first slider value of 30 turns the crane 30 degrees about y, and a second
        // of 20 tilts it -20 degrees about x.
        Assert.Equal(Quaternion.Euler(new Vector3(0, 30, 0)), game.craneFirstLevel.localRotation);
        Assert.Equal(Quaternion.Euler(new Vector3(-20, 0, 0)), game.craneSecondLevel.localRotation);
        Assert.Equal(-160, game.hand.anchoredPosition.y);
        Do("thirdSlider value 10", "fourthSlider value 10");
        Assert.Null(Find("hand"));
        Assert.Same(game.levels[1].transform.GetChild(0), Get<ArrowLookAt>("arrow").target);
        Assert.Equal("(-1, 0, 0)", Find("arrow").transform.forward.ToString());
        Do("dropZone OnTriggerEnter hook");
        Assert.Null(Find("stones"));
        Assert.NotNull(Find("stonePile"));
        Assert.NotNull(Find("missionCompletePanel"));
        Do("dropZone OnTriggerEnter hook");
        // A second hook entry leaves the counter at 1, so the load is counted once.
        Assert.Equal(1, Get<MissionTrigger>("dropZone").counter);
    }

    [Fact]
    public void Mission3DropInsideTheZoneCompletesAfterThreeSeconds()
    {
        var game = Play(2);
        Do("transport OnTriggerEnter dropMarker");
        Assert.NotNull(Find("dropReady"));
        Do("GameManager DropDumper", "transport OnTriggerExit stone1", "wait 2.9");
        // At 2.9 seconds after the drop, the vehicle sits at the drop position with no result yet;
        // the mission completes at 3 seconds.
        Assert.Equal(game.dumperDropPos.position.z, Find("vehicle").transform.position.z);
        Assert.Null(Find("missionCompletePanel"));
        Do("wait 0.1");
        Assert.NotNull(Find("missionCompletePanel"));
    }

    [Fact]
    public void Mission3DropOutsideTheZoneFails()
    {
        Play(2);
        // Leaving the marker before the drop clears dropReady, and the same 3-second wait then
        // ends in failure.
        Do("transport OnTriggerEnter dropMarker", "transport OnTriggerExit dropMarker");
        Assert.Null(Find("dropReady"));
        Do("GameManager DropDumper", "transport OnTriggerExit stone1", "wait 3");
        Assert.NotNull(Find("missionFailPanel"));
        Assert.Null(Find("missionCompletePanel"));
    }

    [Fact]
    public void Mission4SandPilesOnTheSecondRoad()
    {
        var game = Play(13);
        Do("vehicle OnTriggerEnter trigger0");
        Assert.Equal(0, game.progressBar.fillAmount);
        Do("GameManager DropSand");
        PassRoad("vehicle");
        // Each of the 22 segments of the second road gets a mud clone as its second child, while
        // the first road's first segment keeps its single child.
        Assert.All(Enumerable.Range(0, 22), i => Assert.Equal("mudPrefab(Clone)", game.constructionRoad2.GetChild(i).GetChild(1).name));
        Assert.Equal(1, game.constructionRoad1.GetChild(0).childCount);
        Assert.Null(Find("dirt"));
        Assert.NotNull(Find("missionCompletePanel"));
    }

    [Fact]
    public void Missions5And10GiveEachSegmentTheNewSurface()
    {
        foreach (var level in new[] { 4, 9 })
        {
            var game = Play(level);
            Do("GameManager DropDumper2");
            PassRoad("vehicle");
            var surface = level == 4 ? game.mudMaterial : game.finalMaterial;
            // Level 4 lays the mud material and level 9 the final one; Play reloads the scene for
            // each level within this one test.
            Assert.All(Enumerable.Range(0, 22), i => Assert.Same(surface, game.constructionRoad1.GetChild(i).GetComponent<Renderer>().material));
            Assert.NotNull(Find("missionCompletePanel"));
        }
        Assert.Null(Find("paint"));
    }

    [Fact]
    public void Mission6WaterShowerWetsTheRoad()
    {
        var game = Play(5);
        Do("GameManager StartWaterShower");
        Assert.Null(Find("waterShowerButton"));
        PassRoad("waterShower");
        Assert.Equal(1, game.progressBar.fillAmount);
        Assert.NotNull(Find("missionCompletePanel"));
    }

    [Fact]
    public void PausedGameWaitsAndMissionEndButtonsWork()
    {
        Play(2);
        Do("transport OnTriggerEnter dropMarker", "GameManager DropDumper", "GameManager OnClickPause", "wait 5");
        // Pausing sets timeScale to 0, so the 5-second wait does not advance the 3-second drop
        // timer; after resuming, 3 seconds complete it.
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Find("missionCompletePanel"));
        Do("GameManager OnClickResume", "wait 3");
        Assert.NotNull(Find("missionCompletePanel"));
        Do("GameManager OnClickRestart");
        Assert.Equal(2, GameManager.instance.currentLevel);
        Assert.Null(Find("missionCompletePanel"));
        Do("GameManager OnClickHome");
        Assert.NotNull(Find("MainMenu"));
        Assert.Contains("ShowInterstitial(1)", log.ToString());
    }

    [Fact]
    public void NextWrapsAfterTheLastLevel()
    {
        Play(19);
        Do("GameManager OnClickNext");
        Assert.Equal(0, GameManager.instance.currentLevel);
    }

    [Fact]
    public void CompletingAnEarlierLevelUnlocksNothing()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 5);
        Play(0);
        Do("GameManager MissionComplete");
        // Completing level 0 with 5 already unlocked leaves the count at 5.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
    }
}
