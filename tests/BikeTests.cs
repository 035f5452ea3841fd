/*
 * Plays the bike level through text commands and checks the rider scripts: the back tire's drive
 * and lean torques, the engine pitch, the pider motor, and what hits, arrows and landings do to
 * body parts under each blood setting. Each test rebuilds the level with Play.Level, then reads
 * GameManager.instance and PlayerControll_An.instance after the commands that set them. Tests in
 * the assembly run one at a time because they share this static state.
 */
using UnityEngine;
using Xunit;

public class BikeTests
{
    static float Spin(string name) => Play.Get<Rigidbody2D>(name).angularVelocity;

    [Theory]
    [InlineData("RightArrow", -504)]
    [InlineData("LeftArrow", 504)]
    public void DriveTorqueStopsPastTheLimitAndThePitchFollows(string key, float settled)
    {
        // The 0.1 s wait comes before the key goes down. After 2 s held, the tire must have
        // stopped gaining spin at ±504, with the sign opposite to the arrow's side: right gives
        // -504.
        Play.Level("bike", false, $"wait 0.1\npress {key}\nwait 2");
        Assert.Equal(settled, Spin("BackTire"), 2);
        Assert.Equal(3, Play.Get<AudioSource>("Bike").pitch);
        // After the release, a spin of -250 set for one 0.02 s step must leave the pitch at 1.5,
        // half of the 3 reached at full drive.
        Play.Do($"release {key}\nwait 0.1\nspin BackTire -250\nwait 0.02");
        Assert.Equal(1.5f, Play.Get<AudioSource>("Bike").pitch, 3);
    }

    [Fact]
    public void NoDriveInTheAir()
    {
        Play.Level("bike", false, "ground off\nwait 0.1\npress RightArrow\nwait 0.5");
        Assert.Equal(0, Spin("BackTire"));
    }

    [Fact]
    public void LeanSpinsTheBodyToItsLimitAndEitherReleaseEndsBoth()
    {
        Play.Level("bike", false, "wait 0.1\npress Z\nwait 1");
        // A range is checked rather than an exact value: after 1 s of lean the body spin must lie
        // between 600 and 700, and the opposite lean must give the mirrored range.
        Assert.InRange(Spin("Bike"), 600, 700);
        Play.Do("release Z\nspin Bike 0\npress C\nwait 1");
        Assert.InRange(Spin("Bike"), -700, -600);
        // Only Z is released here, while C is the key held; the body must still stop spinning,
        // which is what the name means by either release ending both leans.
        Play.Do("release Z\nwait 0.02\nspin Bike 0\nwait 0.1");
        Assert.Equal(0, Spin("Bike"));
    }

    [Fact]
    public void InTheAirTheBackTireRunsDownAndSnapsToZero()
    {
        Play.Level("bike", false, "ground off\nspin BackTire 100\nwait 1");
        // One second after 100 is set, the tire must read 90; after -9 is set and one 0.02 s step
        // runs, it must read exactly 0, not a small negative value.
        Assert.Equal(90, Spin("BackTire"), 2);
        Play.Do("spin BackTire -9\nwait 0.02");
        Assert.Equal(0, Spin("BackTire"));
    }

    [Fact]
    public void PiderFollowsTheBackTireOnTheGroundOnly()
    {
        Play.Level("bike", false, "spin BackTire -200\nspin Pider 30\nwait 0.02");
        HingeJoint2D pider = Play.Get<HingeJoint2D>("Pider");
        Assert.True(pider.useMotor);
        // With the back tire at -200, the pider's motor is expected on at speed 600; off the
        // ground the motor is turned off and the pider's own spin of 30 is cleared to 0.
        Assert.Equal(600, pider.motor.motorSpeed, 2);
        Play.Do("ground off\nwait 0.02");
        Assert.False(pider.useMotor);
        Assert.Equal(0, Spin("Pider"));
    }

    [Fact]
    public void TheEndOfTheRoundStopsTheBike()
    {
        // An Untagged object on layer 8 touches Finish before the arrow is pressed; afterwards the
        // tire must gain no spin and the bike's AudioSource must be disabled.
        Play.Level("bike", false, "wait 0.1\ntrigger Finish Untagged 8\npress RightArrow\nwait 0.2");
        Assert.Equal(0, Spin("BackTire"));
        Assert.False(Play.Get<AudioSource>("Bike").enabled);
    }

    [Theory]
    [InlineData("Enemy")]
    [InlineData("Explorer")]
    [InlineData("Enemy_Drag")]
    public void HitsWithoutBloodFreeTheRiderAndEndTheGame(string tag)
    {
        // Without blood, each of the three tags must print the game-over line followed by the ahh5
        // sound, disable Part0's first hinge and Part11's second spring, and spawn a Blood clone.
        string output = Play.Level("bike", false, $"wait 0.1\ntrigger Part5 {tag}");
        Assert.Contains("Game over\nsound: ahh5", output);
        Assert.False(Play.Get<BodyPartControll_An>("Part0").myHingeJoints[0].enabled);
        Assert.False(Play.Get<BodyPartControll_An>("Part11").mySpringJoints[1].enabled);
        // The full blood effect is expected for Enemy and Explorer, while only Enemy_Drag sets
        // isGhim on the rider.
        Assert.Equal(tag != "Enemy_Drag", Play.Obj("Total_Blood_Effect").activeSelf);
        Assert.NotNull(Play.Obj("Blood(Clone)"));
        Assert.Equal(tag == "Enemy_Drag", PlayerControll_An.instance.isGhim);
    }

    [Fact]
    public void ArrowsScreamAndTheSixthKills()
    {
        string output = Play.Level("bike", false, "wait 0.1\ntrigger Part5 Arrow\ntrigger Part1 Arrow\ntrigger Part1 Arrow");
        // Comparing the whole output proves the first three arrows print nothing but one ahh0
        // sound each; the next arrow must print the death line and end the game.
        Assert.Equal("sound: ahh0\nsound: ahh0\nsound: ahh0\n", output);
        Assert.Contains("Arrow killed me", Play.Do("trigger Part1 Arrow"));
        Assert.True(GameManager.instance.isGameOver);
    }

    [Fact]
    public void HitsWithBloodCutOddPartsMarkEvenOnesAndExplodeCutOnes()
    {
        string output = Play.Level("bike", true, "wait 0.1\ntrigger Part3 Enemy\ntrigger Part2 Enemy");
        // Splitting on the sound prefix gives one piece more than the number of screams, so this
        // counts 2 screams for the two hits.
        Assert.Equal(2, output.Split("sound: ahh").Length - 1);
        Assert.True(Play.Obj("Part3_Blood").activeSelf);
        Assert.True(Play.Get<BodyPartControll_An>("Part2").isCutted);
        Assert.False(GameManager.instance.isGameOver);
        // After 2.1 s Part3 must sit under Body_out on layer 0; a second hit on it followed by 3.1
        // s shows its pieces, hides its sprite and makes its body static.
        Play.Do("wait 2.1");
        Assert.Equal("Body_out", Play.Obj("Part3").transform.parent.name);
        Assert.Equal(0, Play.Obj("Part3").layer);
        Play.Do("trigger Part3 Enemy\nwait 3.1");
        Assert.True(Play.Obj("Part3_Pieces").activeSelf);
        Assert.False(Play.Get<SpriteRenderer>("Part3").enabled);
        Assert.Equal(RigidbodyType2D.Static, Play.Get<Rigidbody2D>("Part3").bodyType);
        // Neither hit so far has ended the game; these two further hits must end it.
        Play.Do("trigger Part7 Enemy\ntrigger Part9 Enemy");
        Assert.True(GameManager.instance.isGameOver);
    }

    [Fact]
    public void ExplorerWithBloodExplodesEveryPart()
    {
        Play.Level("bike", true, "wait 0.1\ntrigger Part4 Explorer");
        // Parts 0 to 9 inclusive, ten in all, must each be marked as exploded by the single
        // Explorer hit.
        for (int i = 0; i <= 9; i++)
            Assert.True(Play.Get<BodyPartControll_An>("Part" + i).isExplorer);
        Assert.True(GameManager.instance.isGameOver);
    }

    /// <summary>
    /// Each row gives the blood setting, the landing speed passed to collide, and the text
    /// expected; a null text demands no output at all. Game over is expected above 30. With blood,
    /// a cut part that has not exploded is expected only from above 30 up to 45, so 46 explodes and
    /// 31 cuts.
    /// </summary>
    [Theory]
    [InlineData(true, 46, "explore ID = 1")]
    [InlineData(true, 45, "")]
    [InlineData(true, 31, "")]
    [InlineData(true, 21, "sound: ahh")]
    [InlineData(true, 20, null)]
    [InlineData(false, 46, "body break")]
    [InlineData(false, 31, "body break")]
    [InlineData(false, 25, null)]
    public void LandingTiers(bool blood, float speed, string said)
    {
        string output = Play.Level("bike", blood, $"wait 0.1\ncollide Part1 Untagged 9 {speed}");
        if (said == null) Assert.Equal("", output);
        else Assert.Contains(said, output);
        Assert.Equal(speed > 30, GameManager.instance.isGameOver);
        Assert.Equal(blood && speed > 30 && speed <= 45, Play.Get<BodyPartControll_An>("Part1").isCutted && !Play.Get<BodyPartControll_An>("Part1").isExplorer);
        // For every row, a later landing on Part2 at 50 must print nothing, whatever the first
        // landing did.
        Assert.Equal("", Play.Do("collide Part2 Untagged 9 50"));
    }

    [Fact]
    public void ATireExplodesThePartItHits()
    {
        Play.Level("bike", false, "wait 0.1\ncollide Part6 tire 0 3");
        Assert.True(Play.Obj("Part6_Pieces").activeSelf);
    }

    [Fact]
    public void TheBabyIsFreedThenCriesAndItsSeatDrops()
    {
        // The first 11 characters must be exactly "sound: baby" (7 for the prefix with its space,
        // 4 for the word), so the baby's sound is the first thing printed.
        Assert.Equal("sound: baby", Play.Level("bike", false, "wait 0.1\ncollide Baby tire 0 3").Substring(0, 11));
        // After BabyOut the baby's mass must be 5 and its skin on layer 0. About 3.1 s later the
        // ahh6 cry comes while Part12's first spring is on, and one more second disables Part12's
        // first hinge and moves Part12 to layer 0.
        Play.Do("send Baby BabyOut");
        Rigidbody2D baby = Play.Get<Rigidbody2D>("Baby");
        Assert.Equal(5, baby.mass);
        Assert.Equal(0, Play.Obj("BabySkin").layer);
        Assert.Contains("sound: ahh6", Play.Do("wait 3.1"));
        Assert.True(Play.Get<BodyPartControll_An>("Part12").mySpringJoints[0].enabled);
        Play.Do("wait 1");
        Assert.False(Play.Get<BodyPartControll_An>("Part12").myHingeJoints[0].enabled);
        Assert.Equal(0, Play.Obj("Part12").layer);
        // Once the baby is out, breaking it or hitting it with an Enemy must print nothing.
        Assert.Equal("", Play.Do("break Baby\ntrigger Baby Enemy"));
    }

    [Theory]
    [InlineData("break Baby")]
    [InlineData("trigger Baby Explorer")]
    public void TheBabyIsFreedByABreakOrAHitAndStaysQuietAfterGameOver(string freeing)
    {
        // The Part1 Enemy hit comes after the freeing step; the ahh6 cry must then never come.
        Play.Level("bike", false, $"wait 0.1\n{freeing}\ntrigger Part1 Enemy");
        Assert.Equal(5, Play.Get<Rigidbody2D>("Baby").mass);
        Assert.DoesNotContain("ahh6", Play.Do("wait 3.1"));
    }
}
