using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, driven the way the start drives it.
public class JobTests : GameTest
{
    [Fact]
    public void FirstRunSavesProgressKeysAndALaterRunKeepsThem()
    {
        // Scene 0 is expected to pass straight to scene 43 after storing PLAYED as 1 and TUTORIAL
        // and LEVELSUNLOCKED as 0; HasKey is checked because GetInt also gives 0 for a missing
        // key.
        Load(0);
        Assert.Contains("scene 43", Lines);
        Engine.Reset();
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("PLAYED"), PlayerPrefs.GetInt("TUTORIAL"), PlayerPrefs.GetInt("LEVELSUNLOCKED")));
        Assert.True(PlayerPrefs.HasKey("TUTORIAL"));

        // Progress stored before the second load must survive it; a first-run write over
        // LEVELSUNLOCKED would read 0 here instead of 5.
        PlayerPrefs.SetInt("LEVELSUNLOCKED", 5);
        PlayerPrefs.SetInt("LEVEL3MEDAL", 2);
        PlayerPrefs.Save();
        Engine.Reset();
        Load(0);
        Assert.Equal((5, 2), (PlayerPrefs.GetInt("LEVELSUNLOCKED"), PlayerPrefs.GetInt("LEVEL3MEDAL")));
    }

    [Fact]
    public void SplashMessageHidesTheNodAndThenLoadsTheMenu()
    {
        // Waits add up from the load: the nod is there at 1.4 s and gone by 1.6 s, and scene 42 is
        // absent at 8.4 s but loaded by 8.6 s.
        Load(43);
        Wait(1.4f);
        Assert.NotNull(Find("NoddingSplash"));
        Wait(0.2f);
        Assert.Null(Find("NoddingSplash"));
        Wait(6.8f);
        Assert.DoesNotContain("scene 42", Lines);
        Wait(0.2f);
        Assert.Contains("scene 42", Lines);
    }

    /// <summary>
    /// Only the row with 40 unlocked opens challenge mode, labels its button, disables the campaign
    /// start button and puts the level-select button at the start button's height.
    /// </summary>
    [Theory]
    [InlineData(0, "Start", "", false)]
    [InlineData(5, "Continue", "", false)]
    [InlineData(40, "New Game", "Challenge", true)]
    public void MainMenuFollowsTheUnlockedLevels(int unlocked, string startText, string challengeText, bool allUnlocked)
    {
        PlayerPrefs.SetInt("LEVELSUNLOCKED", unlocked);
        Load(42);
        var menu = Get<StartMenuBehaviour>("MainMenu");
        Assert.Equal(startText, menu.CampaignContinueText.text);
        Assert.Equal(allUnlocked, menu.ChallengeModeButton.interactable);
        Assert.Equal(challengeText, menu.ChallengeModeButton.GetComponentInChildren<Text>().text);
        Assert.Equal(!allUnlocked, menu.CampaignStartBttn.enabled);
        Assert.Equal(allUnlocked, menu.CampaignLvlSlctBttn.transform.position.y == menu.CampaignStartBttn.transform.position.y);
    }

    [Fact]
    public void MenuPanelsOpenAndCloseWithTheirSounds()
    {
        Load(42);
        Do("send MainMenu ShowCampaignMenu");
        Assert.NotNull(Find("CampaignPanel"));
        Do("send MainMenu CloseCampaignPanel", "send MainMenu ShowCredits");
        Assert.Null(Find("CampaignPanel"));
        Assert.NotNull(Find("CreditsScreen"));
        Do("send MainMenu CloseCredits", "send MainMenu ShowOptions", "send MainMenu PlayHoverSound", "send MainMenu ExitGame");
        Assert.Null(Find("CreditsScreen"));
        // Seven sends give eight entries: Forward and Back for the campaign panel, the same for
        // the credits, Forward for options, Hover, then Back and quit for the exit.
        Assert.Equal("sound Forward, sound Back, sound Forward, sound Back, sound Forward, sound Hover, sound Back, quit", Heard);
        Assert.True(Engine.Quit);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(7, 8)]
    public void ContinueLoadsTheLevelAfterTheLastUnlocked(int unlocked, int scene)
    {
        // The scene loaded is one past LEVELSUNLOCKED: 0 gives 1 and 7 gives 8. Heard must be
        // StartGame alone, so loading the menu itself makes no sound.
        PlayerPrefs.SetInt("LEVELSUNLOCKED", unlocked);
        Load(42);
        Do("send MainMenu ContinueCampaign");
        Assert.Equal("sound StartGame", Heard);
        Assert.Contains("scene " + scene, Lines);
    }

    [Fact]
    public void FreePlayOpensTheLevelSelectWithItsFooterAndNoMedals()
    {
        PlayerPrefs.SetInt("LEVEL1MEDAL", 1);
        Load(42);
        Do("send MainMenu StartChallengeMode");
        Assert.Null(Find("LevelSelectionScreen"));
        Assert.Equal(gameType.Story, StartMenuBehaviour.CurrentGameMode);
        Do("send MainMenu StartFreePlay", "wait 0.1");
        Assert.Equal(gameType.Freeplay, StartMenuBehaviour.CurrentGameMode);
        Assert.NotNull(Find("FreePlayFooter"));
        Assert.Null(Find("CampaignFooter"));
        // Level 1 has a stored medal, so a missing gold medal shows that free play hides medals.
        Assert.Null(Find("Level1GoldMedal"));
    }

    [Fact]
    public void LevelSelectShowsOneScreenAtATimeAndWraps()
    {
        Load(42);
        // Going back from the first screen wraps to Screen8, and going forward from Screen8 wraps
        // to Screen1. The exit happens on Screen2, so finding Screen1 on reopening shows that each
        // opening starts at the first screen.
        Do("send MainMenu StartFreePlay", "send LevelSelectionScreen PreviousScreen");
        Assert.NotNull(Find("Screen8"));
        Assert.Null(Find("Screen1"));
        Do("send LevelSelectionScreen NextScreen");
        Assert.NotNull(Find("Screen1"));
        Assert.Null(Find("Screen8"));
        Do("send LevelSelectionScreen NextScreen", "send LevelSelectionScreen ExitScreen");
        Assert.Null(Find("LevelSelectionScreen"));
        Do("send MainMenu StartFreePlay");
        Assert.NotNull(Find("Screen1"));
        Assert.Null(Find("Screen2"));
    }

    [Fact]
    public void LevelTileShowsLockTargetsAndMedalAndOnlyOpenLevelsLoadOnClick()
    {
        PlayerPrefs.SetInt("LEVELSUNLOCKED", 3);
        PlayerPrefs.SetInt("LEVEL2MEDAL", 2);
        Load(42);
        Do("send MainMenu ShowCampaignMenu", "send MainMenu SelectCampaignLevel", "wait 0.1");
        Assert.NotNull(Find("CampaignFooter"));
        Assert.Null(Find("Level3LockedOverlay"));
        Assert.NotNull(Find("Level4LockedOverlay"));
        Assert.NotNull(Find("Level2SilverMedal"));
        var tile = Get<LevelSelectScreenBehaviour>("Level1");
        // Level 1's targets, from gold to bronze, are 1, 2 and 3 thrusts and 0, 1 and 2 orbits.
        Assert.Equal("1 2 3 0 1 2", string.Join(" ", tile.ThrustGoldText.text, tile.ThrustSilverText.text, tile.ThrustBronzeText.text,
            tile.OrbitGoldText.text, tile.OrbitSilverText.text, tile.OrbitBronzeText.text));
        Do("send Level4 OnClick");
        Assert.DoesNotContain("scene 4", Lines);
        Do("send Level3 OnClick");
        Assert.Contains("scene 3", Lines);
    }

    [Fact]
    public void OnlyAnOpenTileLoadsOnMouseDown()
    {
        PlayerPrefs.SetInt("LEVELSUNLOCKED", 3);
        Load(42);
        Do("send MainMenu StartFreePlay", "wait 0.1", "send Level5 OnMouseDown");
        Assert.DoesNotContain("scene 5", Lines);
        Do("send Level3 OnMouseDown");
        Assert.Contains("scene 3", Lines);
    }

    [Fact]
    public void LevelStartShowsCountsAndMedalTargets()
    {
        Load(7);
        var gc = Controller;
        // Level 7's target of 3 thrusts and 2 orbits, silver of 2 and 1 and gold of 1 and 0 step
        // down by one of each per tier.
        Assert.Equal("0 0 3 2", string.Join(" ", gc.CurrentThrustText.text, gc.CurrentOrbitText.text, gc.TargetThrustText.text, gc.TargetOrbitText.text));
        Assert.Equal("2 1 1 0", string.Join(" ", gc.PauseThrustSilver.text, gc.PauseOrbitSilver.text, gc.PauseThrustGold.text, gc.PauseOrbitGold.text));
        Assert.Equal((7, 8), (gc.LevelNo, gc.NextLevel));
    }

    [Fact]
    public void ThrustPushesThePlayerAlongTheDragScaledByItsLength()
    {
        Load(1);
        // A 100-pixel drag to the right gives exactly (10, 0). The velocity is read before any
        // frame runs, since RuleTests expects a frame to clamp each axis to 6.
        Thrust(100, 450, 200, 450);
        Assert.Contains("sound PlaceThrust", Seen);
        Assert.Contains("sound ApplyThrust", Seen);
        Assert.Equal("1", Controller.CurrentThrustText.text);
        var body = Get<Rigidbody2D>("Player");
        Assert.Equal((10f, 0f), (body.velocity.x, body.velocity.y));
        Wait(0.5f);
        Assert.True(Find("Player").transform.position.x > -3.5f);
    }

    [Fact]
    public void RightClickPlacesAnOrbitThatPullsThePlayer()
    {
        Load(1);
        RightClick(300, 450);
        Assert.Equal("1", Controller.CurrentOrbitText.text);
        // A right-click at pixel (300, 450) puts the orbit at x -5, and the player must move right
        // past -5.9 toward it within 0.5 s.
        Assert.Equal(-5f, Find("Orbit(Clone)").transform.position.x);
        Wait(0.5f);
        Assert.Contains("sound OrbitHum", Seen);
        Assert.True(Find("Player").transform.position.x > -5.9f);
    }

    [Fact]
    public void PlayerPushedLeftBouncesOffTheBlockAndWrapsToTheFinish()
    {
        Load(1);
        Thrust(300, 450, 200, 450);
        Wait(0.5f);
        Assert.Contains("sound Bounce1", Seen);
        Assert.True(Find("Player").transform.position.x > 6);
        Wait(0.4f);
        Assert.Null(Find("Player"));
        Assert.Contains("shown SucessSplash", Seen);
    }

    [Fact]
    public void EscapePausesAndIgnoresClicksUntilPressedAgain()
    {
        Load(1);
        Do("key Escape");
        Assert.NotNull(Find("PauseMenu"));
        Assert.Equal(0, Time.timeScale);
        RightClick(300, 450);
        Assert.Null(Find("Orbit(Clone)"));
        Do("key Escape");
        Assert.Null(Find("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void StoryFinishShowsAndSavesTheMedal()
    {
        Load(1);
        // One thrust and no orbits meet level 1's gold target, so medal 1 is stored and
        // LEVELSUNLOCKED becomes 1.
        Thrust(100, 450, 200, 450);
        Wait(3.5f);
        Assert.NotNull(Find("GoldMedal"));
        Assert.NotNull(Find("StoryModeGUI"));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("LEVELSUNLOCKED"), PlayerPrefs.GetInt("LEVEL1MEDAL")));
        Assert.InRange(PlayerPrefs.GetFloat("LEVEL1TIME"), 1.8f, 2f); // the time up to the finish
    }

    [Fact]
    public void FreePlayFinishShowsSuccessAndSavesNothing()
    {
        StartMenuBehaviour.CurrentGameMode = gameType.Freeplay;
        Load(1);
        Thrust(100, 450, 200, 450);
        Wait(3.5f);
        Assert.NotNull(Find("FreePlayGUI"));
        Assert.NotNull(Find("FreeplaySucessText"));
        // PlayerPrefs start empty in each test, so these keys are absent only if the finish wrote
        // neither.
        Assert.False(PlayerPrefs.HasKey("LEVEL1MEDAL") || PlayerPrefs.HasKey("LEVELSUNLOCKED"));
    }

    [Fact]
    public void ChallengeFinishSavesAndShowsTheFirstScore()
    {
        StartMenuBehaviour.CurrentGameMode = gameType.Challenge;
        Load(1);
        Thrust(100, 450, 200, 450);
        Wait(3.5f);
        var complete = Get<LevelCompleteManager>("LevelCompleteUI");
        Assert.NotNull(Find("ChallengeModeGUI"));
        Assert.NotNull(Find("NewHighScoreText"));
        // With no best stored, the first finish becomes the best, so the best and user texts
        // match. The time text must equal the stored float's default ToString.
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("LEVEL1BESTTHRUST"), PlayerPrefs.GetInt("LEVEL1BESTORBIT")));
        Assert.Equal(("1", "0"), (complete.BestThrust.text, complete.BestOrbit.text));
        Assert.Equal(("1", "0"), (complete.UserThrust.text, complete.UserOrbit.text));
        Assert.Equal(PlayerPrefs.GetFloat("LEVEL1BESTTIME").ToString(), complete.BestTime.text);
        Assert.Equal(complete.BestTime.text, complete.UserTime.text);
    }

    [Fact]
    public void FusionBlockStopsThePlayerAndTheLevelFails()
    {
        Load(1);
        // A drag along y from pixel row 350 to 450 is expected to give a y velocity of 0 after 0.5
        // s, the fail splash by 2 s and the failure text by 4 s.
        Thrust(200, 350, 200, 450);
        Wait(0.5f);
        Assert.Equal(0, Get<Rigidbody2D>("Player").velocity.y);
        Assert.NotNull(Find("FusionFlash"));
        Assert.Contains("animator Player FusionKill True", Seen);
        Wait(1.5f);
        Assert.NotNull(Find("FailSplash"));
        Wait(2);
        Assert.NotNull(Find("FailureText"));
    }

    [Fact]
    public void LaserKillsThePlayerItTouchesWhileOn()
    {
        Load(1);
        // The same drag reversed brings the LaserDeath sound and animation within 0.3 s while the
        // player stays. The player is gone by 2.4 s, and the failure text appears by 6.4 s.
        Thrust(200, 550, 200, 450);
        Wait(0.3f);
        Assert.Contains("sound LaserDeath", Seen);
        Assert.Contains("animator Player LaserDeath True", Seen);
        Assert.True(Controller.DyingByLaser);
        Assert.NotNull(Find("Player"));
        Wait(2.1f);
        Assert.Null(Find("Player"));
        Wait(4);
        Assert.NotNull(Find("FailureText"));
    }

    [Fact]
    public void TurretsShootAndTheShotKillsThePlayer()
    {
        Load(1);
        // With no input, four projectiles are shown by 13.1 s, the player is gone by 16 s and the
        // failure text is up by 19 s.
        Wait(13.1f);
        Assert.Contains("sound TurretFire", Seen);
        Assert.Equal(4, Lines.Count(l => l == "shown Projectile(Clone)"));
        Wait(2.9f);
        Assert.Contains("effect Explosion(Clone)", Seen);
        Assert.Null(Find("Player"));
        Wait(3);
        Assert.NotNull(Find("FailureText"));
    }

    [Theory]
    [InlineData("LevelCompleteUI", "LoadNextLevel", "sound Forward", 2)]
    [InlineData("LevelCompleteUI", "ReplayLevel", "sound Forward", 1)]
    [InlineData("LevelCompleteUI", "ReturnToMainMenu", "sound Back", 42)]
    [InlineData("PauseMenu", "LoadNextLevel", "sound Forward", 2)]
    [InlineData("PauseMenu", "ReplayLevel", "sound Forward", 1)]
    [InlineData("PauseMenu", "ReturnToMainMenu", "sound Back", 42)]
    public void LevelCompleteAndPauseMenuButtonsLoadTheirScene(string screen, string button, string sound, int scene)
    {
        Load(1);
        var first = Controller;
        // GameOver is called directly to bring up the level complete screen; Escape opens the
        // pause menu.
        if (screen == "PauseMenu") Do("key Escape");
        else Controller.GameOver();
        Do($"send {screen} {button}", "wait 0.5");
        Assert.Contains(sound, Seen);
        Assert.Contains("shown LoadingScreen", Seen);
        Wait(0.5f);
        Assert.Contains("scene " + scene, Lines);
        // Menu rows stop after the scene check. For levels, the controller captured before the
        // press must differ from the current one, so the scene was built anew with its own level
        // number.
        if (scene == 42) return;
        Wait(0.1f);
        Assert.NotSame(first, Controller);
        Assert.Equal(scene, Controller.LevelNo);
    }

    [Fact]
    public void MusicPlaysTracksAndRandomShortsAtTheLevelsVolume()
    {
        Load(1);
        var music = Get<AudioSource>("Music");
        Do("send Music PlayMusic 2");
        Assert.Contains("sound LongMix", Seen);
        Do("send Music PlayShortRandom", "wait 9");
        Assert.True(Lines.Count(l => l == "sound Short1" || l == "sound Short2") >= 3);
        Do("send Music StopRandom", "send Music StopMusic");
        Assert.False(music.isPlaying);
        Do("send Music ChangeVolume 0.5");
        Assert.Equal(0.25f, music.volume);
        Do("key Escape");
        Assert.Equal(0.03f, music.volume);
    }

    [Fact]
    public void TheEndReturnsToTheFirstScene()
    {
        Load(41);
        Wait(2.6f);
        Assert.DoesNotContain("scene 0", Lines);
        Wait(0.2f);
        Assert.Contains("scene 0", Lines);
    }

    [Fact]
    public void MenuSetsTheCursorWithItsCentreAsHotspot()
    {
        Load(42);
        Assert.Contains("cursor CursorTexture hotspot (16.0, 16.0)", Seen);
    }

    [Fact]
    public void TitleTurnsEachPhysicsStep()
    {
        Load(42);
        var title = Find("Title").transform;
        float before = Angle(title.up);
        Wait(1);
        // 50 steps of 0.2 degrees give 10 degrees in one second, compared to three decimal places.
        Assert.Equal(before + 50 * 0.2f, Angle(title.up), 3);
    }

    /// <summary>
    /// Inverts Transform.up: up (0, 1, 0) gives 0 and (-1, 0, 0) gives 90. Results lie between -180
    /// and 180, so an angle that wraps past 180 during the wait would fail the check.
    /// </summary>
    static float Angle(Vector3 up) => MathF.Atan2(-up.x, up.y) * 180 / MathF.PI;

    [Fact]
    public void DecorativeLineSpansItsEndpoints()
    {
        Load(1);
        var line = Get<LineRenderer>("Line");
        Assert.Equal((-10f, 15f), (line.GetPosition(0).x, line.GetPosition(1).x));
        Assert.Equal(50f, line.material.mainTextureScale.x);
    }
}
