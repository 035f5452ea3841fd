/*
 * Tests the wheelchair level by running newline-separated scripts of waits, key presses, triggers,
 * collisions, sent messages, velocity and tilt commands through Play, then checking the returned
 * text and the scene. The bool after the level name selects blood mode, as the blood parameter of
 * LandingTiers shows. Part reads body parts from WheelChair_Control.instance.bodyList by id.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WheelChairTests
{
    static Body_Part_WheelChair Part(int id) => WheelChair_Control.instance.bodyList[id];

    [Fact]
    public void RocketPushesAlongTheChairsTiltWhileSpaceIsHeld()
    {
        Play.Level("wheelchair", false, "wait 0.1\npress Space\nwait 0.04");
        Assert.True(Play.Obj("Rocket").activeSelf);
        // The third argument compares to three decimal places, so thrust must give a horizontal
        // speed of about 5 after 0.04 seconds of holding Space.
        Assert.Equal(5, Play.Get<Rigidbody2D>("WheelChair").velocity.x, 3);
        // Zeroing velocity and tilting 90 degrees before the next press makes the later check show
        // thrust turning from x to y.
        Play.Do("release Space\nwait 0.04\nvelocity WheelChair 0 0\ntilt WheelChair 90");
        Assert.False(Play.Obj("Rocket").activeSelf);
        Play.Do("press Space\nwait 0.04");
        Assert.Equal(0, Play.Get<Rigidbody2D>("WheelChair").velocity.x, 3);
        Assert.Equal(5, Play.Get<Rigidbody2D>("WheelChair").velocity.y, 3);
    }

    [Theory]
    [InlineData("trigger Part4 Enemy")]
    [InlineData("trigger Finish Untagged 8")]
    public void TheFlameGoesOffAndStaysOffWhenTheRoundEnds(string end)
    {
        // Each InlineData ends the round a different way: an enemy touching Part4, or a Finish
        // trigger.
        Play.Level("wheelchair", false, $"wait 0.1\npress Space\nwait 0.04\n{end}\nwait 0.02");
        Assert.False(Play.Obj("Rocket").activeSelf);
        // Pressing Space again and sending doRocket directly must both leave the flame off once
        // the round is over.
        Play.Do("release Space\nwait 0.02\npress Space\nwait 0.1\nsend WheelChair doRocket\nwait 0.1");
        Assert.False(Play.Obj("Rocket").activeSelf);
    }

    [Theory]
    [InlineData("Enemy", "sound: ahh3")]
    [InlineData("Explorer", "sound: ahh3")]
    [InlineData("Enemy_Drag", "sound: ahh1")]
    public void HitsWithoutBloodFreeTheRiderOnce(string tag, string scream)
    {
        string output = Play.Level("wheelchair", false, $"wait 0.1\ntrigger Part4 {tag}");
        Assert.Contains("Game over", output);
        // Removing the logged trigger line leaves the scream as the last output line.
        Assert.EndsWith(scream + "\n", output.Replace("body part: trigger enter ID = 4\n", ""));
        Assert.True(Part(1).isCutted);
        Assert.False(Part(15).mySpringJoints[2].enabled || Part(14).myHingeJoints[1].enabled);
        Assert.Equal(40, Play.Get<Rigidbody2D>("Part0").velocity.x, 3);
        Assert.Equal(-60, Part(2).myHingeJoints[0].limits.min);
        Assert.Equal(tag != "Enemy_Drag", Play.Obj("Total_Blood_Effect").activeSelf);
        // A repeat hit, and a hit on another part, play no sound, so the rider is freed only once.
        Assert.DoesNotContain("sound", Play.Do($"trigger Part4 {tag}\ntrigger Part3 Enemy"));
    }

    [Fact]
    public void ArrowsScreamAndTheSixthKills()
    {
        string output = Play.Level("wheelchair", false, "wait 0.1\ntrigger Part1 Arrow\ntrigger Part1 Arrow\ntrigger Part7 Arrow");
        Assert.Equal("sound: ahh0\nsound: ahh0\nsound: ahh0\n", output);
        Assert.Contains("Arrow killed me", Play.Do("trigger Part7 Arrow"));
        Assert.True(GameManager.instance.isGameOver);
    }

    /// <summary>
    /// Blood speeds 45 and 46 end the game while 30 does not; without blood, 31 and 46 both end it.
    /// </summary>
    [Theory]
    [InlineData(true, 46, true)]
    [InlineData(true, 45, true)]
    [InlineData(true, 30, false)]
    [InlineData(false, 31, true)]
    [InlineData(false, 46, true)]
    public void LandingTiers(bool blood, float speed, bool over)
    {
        Play.Level("wheelchair", blood, $"wait 0.1\ncollide Part1 Untagged 9 {speed}");
        Assert.Equal(over, GameManager.instance.isGameOver);
        Assert.Equal(over, Part(1).isCutted);
        // Total_Blood_Effect appears only when the game ends in non-blood mode.
        Assert.Equal(over && !blood, Play.Obj("Total_Blood_Effect").activeSelf);
    }

    [Fact]
    public void AModerateBloodyLandingCostsOneRandomLimb()
    {
        Play.Level("wheelchair", true, "wait 0.1\ncollide Part1 Untagged 9 25");
        // A speed-25 landing with blood must cut exactly one of parts 3, 5, 7 and 9.
        int[] cut = new[] { 3, 5, 7, 9 }.Where(i => Part(i).isCutted).ToArray();
        Assert.Single(cut);
        Assert.False(Part(cut[0]).myHingeJoints[0].enabled);
        Assert.False(GameManager.instance.isGameOver);
    }

    [Fact]
    public void WithBloodAnEnemyOnlySpawnsBloodAndLosingBothLegsEndsTheGame()
    {
        Play.Level("wheelchair", true, "wait 0.1\ntrigger Part4 Enemy\nsend WheelChair TouchEnemy 7");
        Assert.NotNull(Play.Obj("Blood(Clone)"));
        Assert.False(GameManager.instance.isGameOver);
        Assert.False(Part(11).mySpringJoints[0].enabled);
        // TouchEnemy 7 leaves the game running, but TouchEnemy 9 ends it, disabling joints on
        // parts 9 and 15.
        Play.Do("send WheelChair TouchEnemy 9");
        Assert.True(GameManager.instance.isGameOver);
        Assert.False(Part(9).myHingeJoints[1].enabled);
        Assert.False(Part(15).mySpringJoints[0].enabled);
    }
}
