/*
 * Plays the jiangshi level and checks its body script: the walk push, the lean torque, the
 * stand-up torque that depends on tilt, the short-leg distance joints, and how hits and arrows
 * break the body with and without blood. Body fetches the JiangShi Rigidbody2D afresh on each
 * read, so it stays valid after a second level is built within one test. The checked numbers are
 * the velocities and spins that a few frames of force leave behind.
 */
using UnityEngine;
using Xunit;

public class JiangShiTests
{
    static Rigidbody2D Body => Play.Get<Rigidbody2D>("JiangShi");

    [Fact]
    public void WalkPushesAlongTheForceVectorOnTheGroundOnly()
    {
        Play.Level("jiangshi", false, "wait 0.1\npress RightArrow\nwait 0.04");
        // After 0.04 s both velocity components must be equal, so the push runs along a 45 degree
        // line up and to the right; rotation must stay frozen while walking.
        Assert.Equal(0.1414f, Body.velocity.x, 3);
        Assert.Equal(0.1414f, Body.velocity.y, 3);
        Assert.True(Body.freezeRotation);
        // Each later phase releases the key and zeroes the velocity first, so a fresh push is
        // measured. Left mirrors only the x component, and with ground off no push arrives.
        Play.Do("release RightArrow\nwait 0.02\nvelocity JiangShi 0 0\npress LeftArrow\nwait 0.04");
        Assert.Equal(-0.1414f, Body.velocity.x, 3);
        Play.Do("release LeftArrow\nwait 0.02\nground off\nvelocity JiangShi 0 0\npress RightArrow\nwait 0.1");
        Assert.Equal(0, Body.velocity.magnitude);
    }

    [Fact]
    public void LeanTurnsTheBodyBothWays()
    {
        Play.Level("jiangshi", false, "wait 0.1\npress Z\nwait 0.04");
        Assert.False(Body.freezeRotation);
        // Leaning unfreezes rotation; after the same 0.04 s, Z must give a spin of 1 and C a spin
        // of -1.
        Assert.Equal(1, Body.angularVelocity, 3);
        Play.Do("release Z\nwait 0.02\nspin JiangShi 0\npress C\nwait 0.04");
        Assert.Equal(-1, Body.angularVelocity, 3);
    }

    /// <summary>
    /// Each row sets a tilt in degrees after a lean has unfrozen the body, and expects the spin one
    /// 0.02 s step later. The tilts 300 and 100 lie on opposite sides and give opposite signs; 220
    /// and 357 give no torque.
    /// </summary>
    [Theory]
    [InlineData(300, 3.0556f)]
    [InlineData(265, 5)]
    [InlineData(100, -2.6316f)]
    [InlineData(220, 0)]
    [InlineData(357, 0)]
    public void StandUpTorqueGrowsWithTheTiltOnEachSide(float tilt, float torque)
    {
        Play.Level("jiangshi", false, $"wait 0.1\npress Z\nwait 0.02\nrelease Z\nwait 0.02\ntilt JiangShi {tilt}\nspin JiangShi 0\nwait 0.02");
        Assert.Equal(torque, Body.angularVelocity, 3);
        Assert.False(Body.freezeRotation);
    }

    [Fact]
    public void NearUprightFreezesAndABrokenBodyNoLongerStandsUp()
    {
        // A tilt of 1.5 degrees after a lean must freeze rotation again. Once Get_Man_Alone has
        // been sent, a tilt of 300 must give no spin, and the game must not be over.
        Play.Level("jiangshi", false, "wait 0.1\npress Z\nwait 0.02\nrelease Z\nwait 0.02\ntilt JiangShi 1.5\nwait 0.02");
        Assert.True(Body.freezeRotation);
        Play.Do("press Z\nwait 0.02\nrelease Z\nwait 0.02\nsend JiangShi Get_Man_Alone\ntilt JiangShi 300\nspin JiangShi 0\nwait 0.1");
        Assert.Equal(0, Body.angularVelocity);
        Assert.False(GameManager.instance.isGameOver);
    }

    [Fact]
    public void ShortLegsShrinkWhileHeldAndStartAgainFromFullLength()
    {
        Play.Level("jiangshi", false, "wait 0.1\npress UpArrow\nwait 0.04");
        DistanceJoint2D leg = Play.Get<DistanceJoint2D>("Part12");
        Assert.True(leg.enabled && Play.Get<DistanceJoint2D>("Part13").enabled);
        // The distance must read 1.49 after 0.04 s and 0.99 one second later, a drop of 0.5.
        // Releasing disables the joint, and a new press starts again from 1.49.
        Assert.Equal(1.49f, leg.distance, 3);
        Play.Do("wait 1");
        Assert.Equal(0.99f, leg.distance, 3);
        Play.Do("release UpArrow\nwait 0.02");
        Assert.False(leg.enabled);
        Play.Do("press UpArrow\nwait 0.04");
        Assert.Equal(1.49f, leg.distance, 3);
    }

    [Theory]
    [InlineData("Enemy", false)]
    [InlineData("Explorer", false)]
    [InlineData("Enemy_Drag", true)]
    public void HitsWithoutBloodBreakTheBody(string tag, bool drag)
    {
        string output = Play.Level("jiangshi", false, $"wait 0.1\ntrigger Part3 {tag}");
        // Without blood, Enemy and Explorer must print the break, the ahh3 sound and the game-over
        // line in that order, while Enemy_Drag only needs ahh1. All three disable Part0's slider
        // and Part2's first spring, and set the hinge limits checked next.
        Assert.Contains(drag ? "sound: ahh1" : "body break\nsound: ahh3\nGame over", output);
        Assert.False(Play.Get<SliderJoint2D>("Part0").enabled);
        Assert.False(Play.Get<Body_Part_JiangShi>("Part2").mySpringJoints[0].enabled);
        Assert.True(Play.Get<Body_Part_JiangShi>("Part12").myHingeJoints[1].useLimits);
        Assert.Equal(-120, Play.Get<Body_Part_JiangShi>("Part8").myHingeJoints[0].limits.min);
        // Only Enemy_Drag leaves the full blood effect hidden, yet every tag ends the game, and a
        // repeated hit makes no sound.
        Assert.Equal(!drag, Play.Obj("Total_Blood_Effect").activeSelf);
        Assert.True(GameManager.instance.isGameOver);
        Assert.DoesNotContain("sound", Play.Do($"trigger Part3 {tag}"));
    }

    [Fact]
    public void ArrowsScreamAndTheSixthKillsButWithBloodAnEnemyOnlySpawnsBlood()
    {
        string output = Play.Level("jiangshi", false, "wait 0.1\ntrigger Part1 Arrow\ntrigger Part1 Arrow\ntrigger Part4 Arrow");
        // Three arrows give three ahh0 sounds; the fourth, on Part4 again, must print the death
        // line.
        Assert.Equal(3, output.Split("ahh0").Length - 1);
        Assert.Contains("Arrow killed me", Play.Do("trigger Part4 Arrow"));
        // With blood on, an Enemy hit and then an Arrow hit must print nothing, spawn a Blood
        // clone and keep Part0's slider joint enabled.
        Assert.Equal("", Play.Level("jiangshi", true, "wait 0.1\ntrigger Part3 Enemy\ntrigger Part3 Arrow"));
        Assert.NotNull(Play.Obj("Blood(Clone)"));
        Assert.True(Play.Get<SliderJoint2D>("Part0").enabled);
    }

    [Fact]
    public void TheHatLeavesWhenItsJointBreaks()
    {
        Play.Level("jiangshi", false, "wait 0.1\nbreak Hat");
        Assert.Equal("Body_out", Play.Obj("Hat").transform.parent.name);
    }

    [Fact]
    public void TouchEnemyNoBloodsEndsTheGame()
    {
        // This message must end the game even with blood turned on.
        Assert.Contains("Game over", Play.Level("jiangshi", true, "wait 0.1\nsend JiangShi TouchEnemy_noBloods"));
    }
}
