/*
 * Plays the segway level and checks its player scripts: the wheel motor and air pushes, jumps and
 * landings, the engine pitch, arrows and the three hit tags with and without blood, and the crawl
 * mode after both legs are lost. Player reads PlayerController.instance, and private fields such
 * as ArrowCount are read through Play.Field. Most tests wait 0.5 s before any key or hit.
 */
using UnityEngine;
using Xunit;

public class SegwayTests
{
    static PlayerController Player => PlayerController.instance;

    [Fact]
    public void RideSetsTheWheelMotorAndFreezesTheWheelOnRelease()
    {
        Play.Level("segway", false, "wait 0.5\npress RightArrow\nwait 0.1");
        // Right gives a motor speed of -1500 and left 1500, with the wheel free to turn; releasing
        // sets the speed to 0 and freezes the wheel's rotation.
        Assert.Equal(-1500, Play.Get<WheelJoint2D>("Player").motor.motorSpeed);
        Assert.False(Play.Get<Rigidbody2D>("SegwayWheels").freezeRotation);
        Play.Do("release RightArrow\nwait 0.1");
        Assert.Equal(0, Play.Get<WheelJoint2D>("Player").motor.motorSpeed);
        Assert.True(Play.Get<Rigidbody2D>("SegwayWheels").freezeRotation);
        Play.Do("press LeftArrow\nwait 0.1");
        Assert.Equal(1500, Play.Get<WheelJoint2D>("Player").motor.motorSpeed);
    }

    [Fact]
    public void AirPushAddsImpulsesEachFrameWhileTheArrowIsHeld()
    {
        Play.Level("segway", false, "wait 0.5\nground off\nwait 0.1\npress RightArrow\nwait 0.1");
        // In the air the arrows change x velocity instead of the motor speed: +50 over 0.1 s, then
        // -20 over 0.04 s with left held, the same 500 per second each way. The motor speed stays
        // 0.
        Assert.Equal(50, Play.Get<Rigidbody2D>("Player").velocity.x, 3);
        Play.Do("release RightArrow\npress LeftArrow\nwait 0.04");
        Assert.Equal(30, Play.Get<Rigidbody2D>("Player").velocity.x, 3);
        Assert.Equal(0, Play.Get<WheelJoint2D>("Player").motor.motorSpeed);
    }

    /// <summary>
    /// The jump must print only its sound, and the landing sound must come first. Only a landing at
    /// -18 with blood cuts the right foot or lower leg and screams; -17 with blood, or -20 without,
    /// does neither.
    /// </summary>
    [Theory]
    [InlineData(false, -20, false)]
    [InlineData(true, -17, false)]
    [InlineData(true, -18, true)]
    public void JumpAndLandCutALegOnlyOnAHardBloodyLanding(bool blood, float speed, bool cut)
    {
        string output = Play.Level("segway", blood, $"wait 0.5\npress Space\nwait 0.1\nvelocity Player 0 {speed}\nwait 0.1");
        Assert.Equal("sound: jump\n", output);
        output = Play.Do("wait 0.2");
        Assert.StartsWith("sound: land", output);
        Assert.Equal(cut, Play.Get<BodyPartController>("Foot_R").isCutted || Play.Get<BodyPartController>("LegLower_R").isCutted);
        Assert.Equal(cut, output.Contains("sound: ahh"));
    }

    [Fact]
    public void EngineSoundFollowsTheWheelSpin()
    {
        Play.Level("segway", false, "wait 0.1\nspin SegwayWheels 350\nwait 0.02");
        // Each pitch is checked one 0.02 s step after the wheel spin is set: 350 must give 1.5 and
        // -1400 must give 3.
        Assert.Equal(1.5f, Play.Get<AudioSource>("Player").pitch, 3);
        Play.Do("spin SegwayWheels -1400\nwait 0.02");
        Assert.Equal(3, Play.Get<AudioSource>("Player").pitch);
    }

    [Fact]
    public void HitWithoutBloodBreaksTheBodyOffOnce()
    {
        string output = Play.Level("segway", false, "wait 0.5\ntrigger Body Enemy");
        // The output order is fixed: the break, ahh5, then the game-over line. The wheel joint is
        // disabled and the wheels are moved under Body_out.
        Assert.Equal("body break\nsound: ahh5\nGame over\n", output);
        Assert.False(Play.Get<WheelJoint2D>("Player").enabled);
        Assert.Equal("Body_out", Play.Obj("SegwayWheels").transform.parent.name);
        // At 1.1 s the blood effect is on while the player body is still dynamic; by 3.1 s the
        // body is static, and later Explorer or Enemy_Drag hits must print nothing.
        Play.Do("wait 1.1");
        Assert.True(Play.Obj("Total_Blood_Effect").activeSelf);
        Assert.Equal(RigidbodyType2D.Dynamic, Play.Get<Rigidbody2D>("Player").bodyType);
        Play.Do("wait 2");
        Assert.Equal(RigidbodyType2D.Static, Play.Get<Rigidbody2D>("Player").bodyType);
        Assert.Equal("", Play.Do("trigger Head Explorer\ntrigger Head Enemy_Drag"));
    }

    [Fact]
    public void SixthArrowKillsWithHeadArrowsCountingDouble()
    {
        // Going by the test's name the head counts twice: Hand_R 1, Head 2, Foot_L 1 and Foot_R 1
        // make 5 with four screams. The next Foot_L arrow is then the sixth, and must print ahh3,
        // the death line, the break, ahh5 and game over in that order.
        string output = Play.Level("segway", false, "wait 0.5\ntrigger Hand_R Arrow\ntrigger Head Arrow\ntrigger Foot_L Arrow\ntrigger Foot_R Arrow");
        Assert.Equal(4, output.Split("sound: ahh0").Length - 1);
        Assert.False(GameManager.instance.isGameOver);
        output = Play.Do("trigger Foot_L Arrow");
        Assert.Equal("sound: ahh3\nArrow killed me\nbody break\nsound: ahh5\nGame over\n", output);
    }

    [Fact]
    public void ArrowIsCountedOnceAndIgnoredWithBlood()
    {
        Play.Level("segway", false, "wait 0.5");
        // One arrow collider is built by hand and sent through SendMessage to the head and then
        // the body, without going through the command player. ArrowCount must read 2 afterwards,
        // and with blood a head arrow must leave it at 0.
        GameObject arrow = new GameObject("Arrow") { tag = "Arrow" };
        Collider2D collider = arrow.AddComponent<BoxCollider2D>();
        Play.Obj("Head").SendMessage("OnTriggerEnter2D", collider);
        Play.Obj("Body").SendMessage("OnTriggerEnter2D", collider);
        Assert.Equal(2, Play.Field(Player, "ArrowCount"));
        Play.Level("segway", true, "wait 0.5\ntrigger Head Arrow");
        Assert.Equal(0, Play.Field(Player, "ArrowCount"));
    }

    [Fact]
    public void HitsWithBloodCutPartsAndTheHeadEndsTheGame()
    {
        string output = Play.Level("segway", true, "wait 0.5\ntrigger LegLower_L Enemy\nwait 0.3\ntrigger LegLower_L Enemy");
        // A second hit 0.3 s later adds nothing, so only one ahh2 appears. The cut leg stays under
        // Player until, 2.1 s later, it has moved under Body_out.
        Assert.Equal("sound: ahh2\n", output);
        Assert.True(Play.Get<BodyPartController>("LegLower_L").isCutted);
        Assert.False(GameManager.instance.isGameOver);
        Assert.Equal("Player", Play.Obj("LegLower_L").transform.parent.name);
        Play.Do("wait 2.1");
        Assert.Equal("Body_out", Play.Obj("LegLower_L").transform.parent.name);
        // With blood, a head hit must end the game and disable the head's spring and the right
        // hand's first hinge.
        Play.Do("trigger Head Enemy");
        Assert.True(GameManager.instance.isGameOver);
        Assert.False(Play.Get<SpringJoint2D>("Head").enabled);
        Assert.False(Play.Get<BodyPartController>("Hand_R").myHingeJoints[0].enabled);
    }

    [Fact]
    public void HitsWithinAFifthOfASecondOfACutAreIgnored()
    {
        // The second hit comes 0.1 s after the first cut and must be ignored; repeated 0.12 s
        // later, 0.22 s in all and past a fifth of a second, it cuts.
        Play.Level("segway", true, "wait 0.5\ntrigger ArmLower_R Enemy\nwait 0.1\ntrigger Hand_L Enemy");
        Assert.False(Play.Get<BodyPartController>("Hand_L").isCutted);
        Play.Do("wait 0.12\ntrigger Hand_L Enemy");
        Assert.True(Play.Get<BodyPartController>("Hand_L").isCutted);
    }

    [Fact]
    public void EnemyDragLetsBothHandsGoOnce()
    {
        Play.Level("segway", true, "wait 0.5\ntrigger Body Enemy_Drag");
        // Enemy_Drag must set isGhim and disable the right hand's first hinge and the left hand's
        // second, and a second drag must make no sound.
        Assert.True(Player.isGhim);
        Assert.False(Play.Get<BodyPartController>("Hand_R").myHingeJoints[0].enabled);
        Assert.False(Play.Get<BodyPartController>("Hand_L").myHingeJoints[1].enabled);
        Assert.DoesNotContain("sound", Play.Do("trigger Head Enemy_Drag"));
    }

    [Fact]
    public void ExplorerExplodesEveryPartWithPieces()
    {
        Play.Level("segway", true, "wait 0.5\ntrigger Body Explorer");
        Assert.True(GameManager.instance.isGameOver);
        // Each of the six parts must show its pieces and hide its sprite and box. At least one
        // head piece must be moving, the right hand must show no pieces, and the head body must be
        // static after 3.1 s.
        foreach (string part in new[] { "Body", "Head", "ArmUpper_R", "ArmUpper_L", "LegUpper_R", "LegUpper_L" })
        {
            Assert.True(Play.Obj(part + "_Pieces").activeSelf);
            Assert.False(Play.Get<SpriteRenderer>(part).enabled);
            Assert.False(Play.Get<BoxCollider2D>(part).enabled);
        }
        Assert.NotEqual(0, Play.Get<Rigidbody2D>("Head_Piece0").velocity.magnitude);
        Assert.False(Play.Obj("Hand_R_Pieces").activeSelf);
        Play.Do("wait 3.1");
        Assert.Equal(RigidbodyType2D.Static, Play.Get<Rigidbody2D>("Head").bodyType);
    }

    [Fact]
    public void OnFootTheRiderFlipsAndCrawlsWithAlternatingArms()
    {
        Play.Level("segway", true, "wait 0.5\ntrigger ArmLower_R Enemy\nwait 0.3\ntrigger ArmLower_L Enemy\nwait 0.1");
        // Cutting both lower arms must also leave both feet cut and the segway body under
        // Body_out, with the camera at the body's height.
        Assert.True(Play.Get<BodyPartController>("Foot_R").isCutted && Play.Get<BodyPartController>("Foot_L").isCutted);
        Assert.Equal("Body_out", Play.Obj("SegwayBody").transform.parent.name);
        Assert.Equal(Play.Obj("Body").transform.position.y, Play.Obj("Main Camera").transform.position.y);
        // Space must print an upside-down count of 3. Holding right for 1.1 s must move the player
        // to x 54 and change the left arm's lower limit from -100 to -50, and 0.5 s after release
        // the player must stand at 55.
        Assert.Contains("upside down Count = 3", Play.Do("press Space\nwait 0.2"));
        HingeJoint2D armL = Play.Get<BodyPartController>("ArmUpper_L").myHingeJoints[0];
        Assert.Equal(-100, armL.limits.min);
        Play.Do("press RightArrow\nwait 1.1");
        Assert.Equal(54, Play.Obj("Player").transform.position.x, 3);
        Assert.Equal(-50, armL.limits.min);
        Play.Do("release RightArrow\nwait 0.5");
        Assert.Equal(55, Play.Obj("Player").transform.position.x, 3);
    }
}
