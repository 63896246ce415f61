/*
 * Drives the bike scene through Host commands and checks its ring course, the countdown timer and
 * hint, early and full mission endings with their saved rewards, each way of failing, and the
 * pause, camera, push and home controls. The SceneTest constructor runs first and resets shared
 * state, then this class's constructor loads the scene, so every test begins a fresh ride.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BikeTests : SceneTest
{
    public BikeTests() => Host.Start("bike");

    static string Message(string panel) => Find(panel).transform.Find("box/message").GetComponent<Text>().text;

    [Fact]
    public void RideStartsWithTheFirstRingAndTheCountdown()
    {
        // Vectors are compared as text, which rounds each axis to two decimals, so tiny float
        // drift does not fail the check.
        Assert.Equal(new Vector3(0, 1, 0).ToString(), Find("bicycle(Clone)").transform.position.ToString());
        Assert.NotNull(Find("ring0"));
        Assert.Null(Find("ring1"));
        Assert.Equal("60", GameController.instance.timerText.text);
        Do("wait 1");
        Assert.Equal("59", GameController.instance.timerText.text);
        Assert.NotNull(Find("hand"));
        Do("wait 4");
        Assert.Null(Find("hand"));
    }

    [Fact]
    public void RingsThenFinishPayTheRewardAfterAnEarlyFinish()
    {
        Do("GameController RingEnter");
        Assert.Contains(Get<Text>("complimentaryText").text, GameController.instance.complimentaryStrings);
        Assert.NotNull(Find("ring1"));
        Do("GameController MissionComplete");
        Assert.NotNull(Find("infoPanel"));
        Do("wait 2");
        Assert.Null(Find("infoPanel"));
        // Finishing after only one ring shows the info panel for under two seconds instead of the
        // complete panel; after three rings in all, the mission pays 500 cash and unlocks level 1.
        Do("GameController RingEnter", "GameController RingEnter", "GameController MissionComplete");
        Assert.Equal("Cash Earned: 500", Message("missionCompletePanel"));
        Assert.Equal((500, 1), (PlayerPrefs.GetInt("CashEarned"), PlayerPrefs.GetInt("LevelsUnlocked")));
        Do("GameController OnClickNext", "wait 0.1");
        Assert.Equal((1, "61"), (PlayerPrefs.GetInt("CurrentLevel"), GameController.instance.timerText.text));
    }

    [Fact]
    public void EachWayOfLosingHasItsMessage()
    {
        Do("GameController GameOver 1");
        Assert.StartsWith("Over speed", Message("missionfailPanel"));
        Do("GameController OnClickReplay", "GameController GameOver 2");
        Assert.StartsWith("Head injuries", Message("missionfailPanel"));
        // A 62-second wait outlasts the 60-second countdown, which fails the ride with the
        // time-out message.
        Do("GameController OnClickReplay", "wait 62");
        Assert.StartsWith("Oops", Message("missionfailPanel"));
    }

    [Fact]
    public void RideControls()
    {
        Do("GameController OnClickPause", "wait 2");
        Assert.Equal("60", GameController.instance.timerText.text);
        Do("GameController OnClickResume", "wait 1", "GameController CameraSwitch");
        Assert.Equal("59", GameController.instance.timerText.text);
        Assert.Null(Find("char_anim"));
        Assert.NotNull(Find("bikeCamera"));
        Do("GameController CameraSwitch");
        Assert.NotNull(Find("char_anim"));
        var bike = Get<Rigidbody>("bicycle(Clone)");
        Do("GameController AddBakcForce");
        Assert.Equal("(0, 500, -500)", bike.velocity.ToString());
        bike.velocity = Vector3.zero;
        // A second push right after the first leaves velocity at zero; after half a second, a push
        // works again.
        Do("GameController AddBakcForce");
        Assert.Equal(Vector3.zero.ToString(), bike.velocity.ToString());
        Do("wait 0.5", "GameController AddBakcForce");
        Assert.Equal("(0, 500, -500)", bike.velocity.ToString());
        Do("GameController OnClickHome");
        Assert.NotNull(Find("MainMenu"));
    }
}
