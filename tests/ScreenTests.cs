/*
 * Tests cover screens and scene changes: timed title and pre-level screens that ignore taps until
 * a prompt appears, the menu's sound toggle and start by index, the end screen's store link, level
 * exits that react to one named object only, the Analytics singleton, and the ad key. Each test
 * builds its components on the fresh "Level" scene set up by World. It then advances time with Run
 * or Engine.Step and checks the active scene, object state or the captured console log.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : World
{
    /// <summary>
    /// The prompt starts inactive so a test can assert the moment the screen turns it on.
    /// </summary>
    static GameObject TapToContinue()
    {
        var tap = Make("TapToContinue", 0, 0, 0);
        tap.SetActive(false);
        return tap;
    }

    /// <summary>
    /// One frame after the click lets the screen's response take effect before the test asserts.
    /// </summary>
    static void Tap()
    {
        Engine.Click();
        Engine.Step(0.02f);
    }

    [Fact]
    public void TitleIgnoresTapsForSixSecondsThenLoadsMenu()
    {
        var start = Make("Start", 0, 0, 0).AddComponent<StartSession>();
        start.TapToContinue = TapToContinue();
        // 0.4 s is 20 frames, and the start event must not have been logged yet. After 0.2 s more,
        // 0.6 s in total, it must be logged.
        Run(0.4f);
        Assert.DoesNotContain("start - start", Log);
        Run(0.2f);
        Assert.Contains("Flurry: event start - start", Log);
        // At 5.8 s a tap must still be ignored with the prompt off. At 6.1 s the prompt is on and
        // a tap loads Menu.
        Run(5.2f);
        Tap();
        Assert.NotEqual("Menu", SceneManager.GetActiveScene().name);
        Assert.False(start.TapToContinue.activeSelf);
        Run(0.3f);
        Assert.True(start.TapToContinue.activeSelf);
        Tap();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        // A destroyed Unity object compares false, so this checks the start component was
        // destroyed with the old scene.
        Assert.False(start);
    }

    [Fact]
    public void MenuSwapsSoundSpriteAndStartsGameByIndex()
    {
        var menu = Make("Menu", 0, 0, 0).AddComponent<MenuController>();
        menu.soundEnabledSprite = new Sprite();
        menu.soundDisabledSprite = new Sprite();
        var sound = Make("Sound", 0, 0, 0);
        var image = sound.AddComponent<Image>();
        var button = sound.AddComponent<Button>();
        // Each click flips the button image: first to the disabled sprite, then back to the
        // enabled one.
        menu.OnSoundClick(button);
        Assert.Same(menu.soundDisabledSprite, image.sprite);
        menu.OnSoundClick(button);
        Assert.Same(menu.soundEnabledSprite, image.sprite);
        // The scene loaded by build index only shows as active after a step.
        menu.NewGame(2);
        Engine.Step(0.02f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ScreenBeforeLevelTwoLoadsItAfterSixSeconds()
    {
        var pre = Make("Pre", 0, 0, 0).AddComponent<PreLocation2>();
        pre.TapToContinue = TapToContinue();
        Run(0.6f);
        Assert.Contains("Flurry: event pre location2", Log);
        // This uses the same timing as the title screen: ignored at 5.8 s, prompt shown and tap
        // accepted at 6.1 s.
        Run(5.2f);
        Tap();
        Assert.NotEqual("Location2", SceneManager.GetActiveScene().name);
        Run(0.3f);
        Assert.True(pre.TapToContinue.activeSelf);
        Tap();
        Assert.Equal("Location2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndScreenLogsFinishAndRatesOnTheStorePage()
    {
        // The identifier is set so the expected store URL can be matched exactly.
        Application.identifier = "com.example.house";
        var end = Make("End", 0, 0, 0).AddComponent<EndGame>();
        Engine.Step(0.02f);
        Assert.Contains("Flurry: event Game - Finish", Log);
        end.RateGame();
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.example.house", Log);
        Assert.Contains("Flurry: event rate - rate", Log);
    }

    /// <summary>
    /// The object starts at z 5, outside the exit's radius-1 trigger, and is stepped once there
    /// before being moved onto the exit. The scene name is returned unchanged unless the exit
    /// loaded something.
    /// </summary>
    static string Carry(string name, GameObject exit)
    {
        var thing = Make(name, 0, 0, 5);
        AddCollider(thing, 0.5f);
        Engine.Step(0.02f);
        thing.transform.position = exit.transform.position;
        Engine.Step(0.02f);
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void LevelExitsLoadOnlyForTheirObject()
    {
        var second = Make("Exit2", 0, 0, 0);
        AddCollider(second, 1, true);
        second.AddComponent<SecondLevelTrigger>();
        Assert.Equal("Level", Carry("Chair", second));
        // SecondLevelTrigger ignores "Chair" but loads "pre Location2" for "Box".
        Assert.Equal("pre Location2", Carry("Box", second));

        var third = Make("Exit3", 0, 0, 0);
        AddCollider(third, 1, true);
        third.AddComponent<ThirdLevelTrigger>();
        Assert.Equal("pre Location2", Carry("Box", third));
        Assert.Equal("pre Location3", Carry("BringChair", third));
    }

    [Fact]
    public void AnalyticsSurvivesSceneLoadsAsOneCopyAndLogsThreeForms()
    {
        var first = Make("Analytics", 0, 0, 0);
        // Awake is deferred until activation, so propertyID is already set when the component
        // starts, and the session is expected to log P1.
        first.SetActive(false);
        first.AddComponent<Analytics>().propertyID = "P1";
        first.SetActive(true);
        Engine.Step(0.02f);
        Assert.Contains("Flurry: session P1", Log);

        Analytics.instance.LogEvent("level");
        Analytics.instance.LogEvent("door", "front");
        Analytics.instance.LogEvent("key", "code", "7");
        // The newline makes this match only the bare form, not the two forms that add a parameter.
        Assert.Contains("Flurry: event level" + Environment.NewLine, Log);
        Assert.Contains("Flurry: event door front=NOT_IDENTIFY", Log);
        Assert.Contains("Flurry: event key code=7", Log);

        // After a scene load, a second Analytics must be destroyed while the first survives as the
        // instance.
        SceneManager.LoadScene("Menu");
        Engine.Step(0.02f);
        var second = Make("Analytics", 0, 0, 0);
        second.AddComponent<Analytics>();
        Assert.False(second);
        Assert.True(first);
        Assert.Same(first, Analytics.instance.gameObject);
    }

    [Fact]
    public void AdServiceTakesItsKeyInAwake()
    {
        var ads = Make("Ads", 0, 0, 0);
        // The object is inactive so the key can be set before Awake runs, and it must not be
        // logged until activation.
        ads.SetActive(false);
        ads.AddComponent<AdsetusManager>()._adsetKey = "K-42";
        Assert.DoesNotContain("K-42", Log);
        ads.SetActive(true);
        Assert.Contains("Adsetus: key K-42", Log);
    }
}
