/*
 * Pins the rules behind the jobs, mostly in scene 1. It does this by calling GameController
 * methods directly, or by setting a position or velocity and running one frame. It then reads
 * PlayerPrefs, the on-screen counts and which splash Find can see. Timed checks sum their waits
 * from the load, so each pair of assertions pins a change to a window.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on: medals, saves, challenge scores, placement, hazards and movement.
public class RuleTests : GameTest
{
    /// <summary>
    /// Against level 1's targets (gold 1 and 0, silver 2 and 1, bronze 3 and 2), the medal is the
    /// worse tier of the two counts. So 1 and 1 gives silver (2), 3 and 0 gives bronze (3), and 1
    /// and 3 is over bronze on orbits, giving 0 and a fail.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 1)]
    [InlineData(1, 1, 2)]
    [InlineData(3, 0, 3)]
    [InlineData(1, 3, 0)]
    public void StoryMedalNeedsBothCountsWithinATier(int thrusts, int orbits, int medal)
    {
        Load(1);
        for (int i = 0; i < thrusts; i++) Controller.IncreaseThrustUsed();
        for (int i = 0; i < orbits; i++) RightClick(700 + 200 * i, 100);
        Assert.Equal(orbits.ToString(), Controller.CurrentOrbitText.text);
        Controller.FinishLevel();
        Wait(1.5f);
        Assert.Equal(medal, PlayerPrefs.GetInt("LEVEL1MEDAL"));
        Assert.Equal(medal != 0, Find("SucessSplash") != null);
        Assert.Equal(medal == 0, Find("FailSplash") != null);
    }

    [Fact]
    public void StorySaveKeepsTheBetterMedalAndOnlyRaisesTheUnlockedLevels()
    {
        Load(1);
        PlayerPrefs.SetInt("LEVELSUNLOCKED", 10);
        PlayerPrefs.SetInt("LEVEL3MEDAL", 1);
        // A lower medal number is better: the stored 1 stays over 2, and LEVELSUNLOCKED 10 stays
        // over 3, yet the time 5 is stored. Level 12 then raises the unlocked count to 12, and its
        // medal improves from 3 to 2.
        Controller.SaveStoryProgress(3, 2, 5);
        Assert.Equal((10, 1, 5f), (PlayerPrefs.GetInt("LEVELSUNLOCKED"), PlayerPrefs.GetInt("LEVEL3MEDAL"), PlayerPrefs.GetFloat("LEVEL3TIME")));
        Controller.SaveStoryProgress(12, 3, 7);
        Controller.SaveStoryProgress(12, 2, 6);
        Assert.Equal((12, 2), (PlayerPrefs.GetInt("LEVELSUNLOCKED"), PlayerPrefs.GetInt("LEVEL12MEDAL")));
    }

    /// <summary>
    /// A best of all zeros counts as none, so any finish wins. Otherwise fewer moves win even in
    /// more time, equal moves need strictly less time (9 s wins, 10 s does not), and more moves
    /// lose even when faster.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0f, 2, 1, 10f, true)]
    [InlineData(2, 1, 10f, 1, 1, 20f, true)]
    [InlineData(2, 1, 10f, 2, 1, 9f, true)]
    [InlineData(2, 1, 10f, 2, 1, 10f, false)]
    [InlineData(2, 1, 10f, 3, 1, 5f, false)]
    public void ChallengeScoreWinsOnFewerMovesOrEqualMovesInLessTime(int bestThrusts, int bestOrbits, float bestTime,
        int thrusts, int orbits, float time, bool wins)
    {
        PlayerPrefs.SetInt("LEVEL1BESTTHRUST", bestThrusts);
        PlayerPrefs.SetInt("LEVEL1BESTORBIT", bestOrbits);
        PlayerPrefs.SetFloat("LEVEL1BESTTIME", bestTime);
        Load(1);
        Controller.CheckAndSaveChallangeScore(thrusts, orbits, time);
        Wait(0.1f);
        Assert.Equal(wins ? (thrusts, orbits, time) : (bestThrusts, bestOrbits, bestTime),
            (PlayerPrefs.GetInt("LEVEL1BESTTHRUST"), PlayerPrefs.GetInt("LEVEL1BESTORBIT"), PlayerPrefs.GetFloat("LEVEL1BESTTIME")));
        Assert.Equal(wins, Find("SucessSplash") != null);
        Assert.Equal(!wins, Find("FailSplash") != null);
    }

    [Fact]
    public void ThrustCountsOnlyWhenReleasedOnThePlayerAndNeverStartsInTheZone()
    {
        Load(1);
        Thrust(100, 450, 100, 300);
        Assert.EndsWith("sound MissThrust", Heard);
        Assert.Equal("0", Controller.CurrentThrustText.text);
        Thrust(600, 750, 200, 450);
        // Splitting Heard on PlaceThrust counts one placement, from the first drag, so the drag
        // starting in the zone placed none and left the player still.
        Assert.Equal(1, Heard.Split("PlaceThrust").Length - 1);
        Assert.Equal(Vector2.zero, Get<Rigidbody2D>("Player").velocity);
    }

    [Fact]
    public void FirstThrustInsideAnOrbitPausesItsPullForTheCooldown()
    {
        Load(1);
        RightClick(300, 450);
        Thrust(200, 350, 200, 450);
        var body = Get<Rigidbody2D>("Player");
        Wait(0.1f);
        var velocity = body.velocity;
        Wait(0.1f);
        // Equal velocity at 0.1 s and 0.2 s shows that the orbit placed first exerts no pull in
        // that span.
        Assert.Equal(velocity, body.velocity);
    }

    [Theory]
    [InlineData(600, 750)]
    [InlineData(50, 450)]
    public void NoOrbitOverTheZoneOrABlock(int x, int y)
    {
        Load(1);
        RightClick(x, y);
        Assert.Null(Find("Orbit(Clone)"));
        Assert.Equal("0", Controller.CurrentOrbitText.text);
    }

    /// <summary>
    /// Times are counted from the load: on at 5.9 s, off at 6.2 s and 6.8 s, on again at 7.2 s; at
    /// 8.5 s it is still on only when EqualTime is set.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void LaserCyclesAfterItsStartDelay(bool equalTime, bool onAtEightAndAHalf)
    {
        Load(1);
        Get<LaserLineBehaviour>("Laser").EqualTime = equalTime;
        var laser = Get<EdgeCollider2D>("Laser");
        Wait(5.9f);
        Assert.True(laser.enabled);
        Wait(0.3f);
        Assert.False(laser.enabled);
        Wait(0.6f);
        Assert.False(laser.enabled);
        Wait(0.4f);
        Assert.True(laser.enabled);
        Wait(1.3f);
        Assert.Equal(onAtEightAndAHalf, laser.enabled);
    }

    [Fact]
    public void LaserThatIsOffLetsThePlayerPass()
    {
        Load(1);
        Wait(6.2f);
        Thrust(200, 550, 200, 450);
        Wait(0.6f);
        Assert.DoesNotContain("sound LaserDeath", Heard);
        Assert.False(Controller.DyingByLaser);
    }

    [Fact]
    public void ProjectileDiesOnItsLastBounceOrAfterItsLifeTime()
    {
        Load(1);
        var template = Find("Turret").GetComponent<TurretBehaviour>().Projectile;
        var bouncing = Object.Instantiate(template, new Vector3(-5, 5, 0), Quaternion.identity);
        bouncing.transform.up = new Vector3(-1, -2, 0);
        bouncing.SetActive(true);
        var falling = Object.Instantiate(template, new Vector3(0, -4, 0), Quaternion.identity);
        falling.transform.up = new Vector3(0, -1, 0);
        falling.SetActive(true);
        Wait(0.6f);
        Assert.Equal(1, bouncing.GetComponent<ProjectileBehaviour>().BounceNumber);
        Wait(0.6f);
        // Assert.True on == null is used because the stub's operator counts a destroyed object as
        // null while the reference stays set. The bouncing shot is gone by 1.2 s, and the falling
        // one is gone by 3.1 s.
        Assert.True(bouncing == null);
        Wait(1.7f);
        Assert.False(falling == null);
        Wait(0.2f);
        Assert.True(falling == null);
    }

    [Theory]
    [InlineData(8.6f, 0, -8.5f, 0)]
    [InlineData(-8.6f, 0, 8.5f, 0)]
    [InlineData(0, 5.1f, 0, -5)]
    [InlineData(0, -5.1f, 0, 5)]
    public void PlayerWrapsPastAScreenEdge(float x, float y, float wrappedX, float wrappedY)
    {
        Load(1);
        var player = Find("Player").transform;
        player.position = new Vector3(x, y, 0);
        Engine.Frame();
        // One frame moves a player just past an edge to the opposite edge: x ±8.6 becomes ∓8.5,
        // and y ±5.1 becomes ∓5.
        Assert.Equal((wrappedX, wrappedY), (player.position.x, player.position.y));
    }

    [Fact]
    public void PlayerVelocityIsClampedOnEachAxis()
    {
        Load(1);
        var body = Get<Rigidbody2D>("Player");
        body.velocity = new Vector2(20, -20);
        Engine.Frame();
        Assert.Equal((6f, -6f), (body.velocity.x, body.velocity.y));
    }

    [Fact]
    public void BounceClipsTakeTurns()
    {
        Load(1);
        var player = Find("Player");
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(-6, 0);
        Wait(0.5f);
        Assert.EndsWith("sound Bounce1", Heard);
        // Moving the player back to x -6 sets up a second hit, which must play Bounce2 rather than
        // Bounce1 again.
        player.transform.position = new Vector3(-6, 0, 0);
        Wait(0.5f);
        Assert.EndsWith("sound Bounce2", Heard);
    }
}
