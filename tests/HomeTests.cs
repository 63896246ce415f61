/*
 * Drives the home scene to check three things: saved sound, control and consent choices are
 * restored and saved; the menu, settings, exit and level selection panels switch as clicked; and
 * the first SoundManager outlives a trip to the game scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : SceneTest
{
    [Fact]
    public void MenuStartRestoresSavedChoices()
    {
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("Controls", 1);
        PlayerPrefs.SetInt("UserConsent", 1);
        Host.Start("home");
        Assert.Equal(0, AudioListener.volume);
        Assert.NotNull(Find("soundOnButton"));
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        // A saved UserConsent of 1 passes false to the ad initialize call, while answering 0 in
        // the popup test passes true.
        Assert.Contains("ConsoliAds.initialize(False)", log.ToString());
        Assert.Null(Find("privacyPopup"));
    }

    [Fact]
    public void FirstStartAsksConsentWithSoundOnAndSteering()
    {
        Host.Start("home");
        Assert.Equal(1, AudioListener.volume);
        Assert.NotNull(Find("privacyPopup"));
        // With no saved answer, the ad service is not initialized and the popup stays up.
        Assert.DoesNotContain("initialize", log.ToString());
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    [Fact]
    public void SoundAndControlChoicesAreAppliedAndSaved()
    {
        Host.Start("home");
        Do("MainMenu OnClickSoundOff", "MainMenu OnClickButtons");
        Assert.Equal((0f, 0), (AudioListener.volume, PlayerPrefs.GetInt("Sound")));
        Assert.Equal((1f, 0.5f), (Get<Image>("buttonsImage").color.a, Get<Image>("tiltImage").color.a));
        // The Controls values seen here are 0 after choosing the steering wheel, 1 for tilt
        // through the accelerometer and 2 for buttons, which turns both steering flags off. The
        // chosen image is opaque and the other is half transparent.
        Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering || RCC_Settings.Instance.useSteeringWheelForSteering);
    }

    [Fact]
    public void PrivacyAnswerIsSavedAndHidesThePopup()
    {
        Host.Start("home");
        Do("MainMenu SetUserConsent 0");
        // The default of 5 makes sure 0 was actually written rather than read back as the
        // missing-key default.
        Assert.Equal(0, PlayerPrefs.GetInt("UserConsent", 5));
        Assert.Contains("ConsoliAds.initialize(True)", log.ToString());
        Assert.Null(Find("privacyPopup"));
    }

    [Fact]
    public void MenuNavigation()
    {
        Host.Start("home");
        Do("MainMenu OnClickSettings", "MainMenu OnClickSettingsBack", "MainMenu OnClickExit");
        Assert.Null(Find("settingsPanel"));
        Assert.NotNull(Find("exitPanel"));
        Do("MainMenu OnClickExitNo", "MainMenu OnClickRateUs", "MainMenu OnClickExitYes");
        Assert.Null(Find("exitPanel"));
        Assert.Contains("OpenURL: market://details?id=com.example.roadbuilder", log.ToString());
        Assert.True(Engine.quit);
        // Engine.quit is static and the SceneTest constructor does not reset it, so it is cleared
        // here for later tests.
        Engine.quit = false;
        Do("MainMenu OnClickPlay");
        Assert.NotNull(Find("levelSelectionPanel"));
        Assert.Null(Find("mainPanel"));
        Assert.Contains("ConsoliAds.ShowInterstitial(2)", log.ToString());
    }

    [Fact]
    public void LevelSelectionLocksAndLoadsTheChosenLevel()
    {
        PlayerPrefs.SetInt("LevelsUnlocked", 2);
        Host.Start("home");
        Do("MainMenu OnClickPlay");
        // With LevelsUnlocked at 2, level 2 is playable, and level 3 is locked with its lock icon
        // shown.
        Assert.True(Get<Button>("level2").interactable);
        Assert.False(Get<Button>("level3").interactable);
        Assert.True(Find("level3").transform.Find("lock").gameObject.activeSelf);
        Do("LevelSelection OnClickLevel 2");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(2, GameManager.instance.currentLevel);
    }

    [Fact]
    public void LevelSelectionBackReturnsToTheMenu()
    {
        Host.Start("home");
        Do("MainMenu OnClickPlay", "LevelSelection OnClickBack");
        Assert.NotNull(Find("mainPanel"));
        Assert.Null(Find("levelSelectionPanel"));
    }

    [Fact]
    public void SettingPanelRestoresAndSavesWithoutMuting()
    {
        PlayerPrefs.SetInt("Controls", 1);
        Host.Start("home");
        Do("MainMenu OnClickSettings");
        Assert.NotNull(Find("GreenTilt"));
        // Opening settings writes Sound as 1 and leaves the volume at 1.
        Assert.Equal((1f, 1), (AudioListener.volume, PlayerPrefs.GetInt("Sound")));
        Do("Setting OnclickSterring", "Setting OnClickSoundOf");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Controls"), PlayerPrefs.GetInt("Sound")));
        Assert.Null(Find("GreenTilt"));
        Assert.NotNull(Find("GreenSterring"));
        Do("Setting OnclickCloseSetting settingsPanel");
        Assert.Null(Find("settingsPanel"));
    }

    [Fact]
    public void FirstSoundManagerSurvivesSceneLoadsAndLaterCopiesGo()
    {
        Host.Start("home");
        var first = SoundManager.instance;
        Do("MainMenu OnClickPlay", "LevelSelection OnClickLevel 0", "GameManager OnClickHome", "wait 0.1");
        // Only the log after the last mention of game is searched, so the home load found is the
        // one that follows the trip to the game scene.
        Assert.Contains("Scene loaded: home", log.ToString().Split("game").Last());
        // Exactly one SoundManager remains among all objects, and it is the instance from the
        // first load.
        Assert.Same(first, Engine.objects.SelectMany(g => g.GetComponents<SoundManager>()).Single());
    }

    [Fact]
    public void AnimationPlaysItsClip()
    {
        Host.Start("home");
        Assert.Equal("logoLoop", Get<Animation>("logo").playing);
    }
}
