/*
 * Checks the level pieces that move or switch on their own: the turning platform, the flipper, the
 * lift cabin, the gate and the finish line. All timing is driven by waits alone. Active reads an
 * object's own active flag and Height its world y.
 */
using UnityEngine;
using Xunit;

public class PiecesTests
{
    static bool Active(string name) => Play.Obj(name).activeSelf;

    static float Height(string name) => Play.Obj(name).transform.position.y;

    [Fact]
    public void ThePlatformTurnsAHundredDegreesASecond()
    {
        // At 100 degrees a second, the angle must read 100 after 1 s and 40 after 4 s in all,
        // since 400 wraps past 360 to 40.
        Play.Level("bike", false, "wait 1");
        Assert.Equal(100, Play.Get<Rotate_Around>("Platform").currentAngle, 2);
        Play.Do("wait 3");
        Assert.Equal(40, Play.Get<Rotate_Around>("Platform").currentAngle, 2);
    }

    [Fact]
    public void TheFlipperShowsEachFlipFlopInTurnThenFinishesAndStops()
    {
        Play.Level("segway", false, "wait 1");
        // At 1 s the first flip-flop and the hide object show. By 1.9 s the second flip-flop and
        // the show object must show, and from then on the angle must stop changing.
        Assert.True(Active("Flip0") && !Active("Flip1"));
        Assert.True(Active("FlipperHide") && !Active("FlipperShow"));
        Play.Do("wait 0.9");
        Assert.True(!Active("Flip0") && Active("Flip1"));
        Assert.True(!Active("FlipperHide") && Active("FlipperShow"));
        float angle = Play.Get<Rotate_Around>("Flipper").currentAngle;
        Play.Do("wait 1");
        Assert.Equal(angle, Play.Get<Rotate_Around>("Flipper").currentAngle);
    }

    [Fact]
    public void TheLiftGoesUpTurnsAtTheLastStopAndComesBack()
    {
        Play.Level("wheelchair", false, "wait 1");
        // After 1 s the cabin must be at height 2.5 with x at 60. It must still be hidden at 3 s
        // and shown at 3.2 s, descend 1.5 in the next second, and be hidden again 2 s later while
        // still above 1.4.
        Assert.Equal(2.5f, Height("Cabin"), 2);
        Assert.Equal(60, Play.Obj("Cabin").transform.position.x);
        Play.Do("wait 2");
        Assert.True(Active("LiftHide") && !Active("LiftShow"));
        Play.Do("wait 0.2");
        Assert.True(!Active("LiftHide") && Active("LiftShow"));
        float top = Height("Cabin");
        Play.Do("wait 1");
        Assert.Equal(top - 1.5f, Height("Cabin"), 2);
        Play.Do("wait 2");
        Assert.True(Active("LiftHide") && !Active("LiftShow"));
        Assert.True(Height("Cabin") > 1.4f);
    }

    [Fact]
    public void WithoutLoopingTheLiftStaysAtTheEnd()
    {
        Play.Level("jiangshi", false, "");
        // The level was built with no commands, so no frame has run when the lift's isLoop field
        // is set to false. The cabin must then climb above 5.5 within 4 s and hold that height.
        Levels.Field(Play.Get<ThangMay>("Lift"), "isLoop").SetValue(Play.Get<ThangMay>("Lift"), false);
        Play.Do("wait 4");
        float end = Height("Cabin");
        Assert.True(end > 5.5f);
        Play.Do("wait 2");
        Assert.Equal(end, Height("Cabin"));
        Assert.True(Active("LiftShow"));
    }

    [Fact]
    public void TheGateWorksForTheRidersLayerOnly()
    {
        // An Enemy on layer 0 must leave the gate hidden, while an Untagged object on layer 8 must
        // show it.
        Play.Level("jiangshi", false, "wait 0.1\ntrigger Gate Enemy 0");
        Assert.True(Active("GateHide") && !Active("GateShow"));
        Play.Do("trigger Gate Untagged 8");
        Assert.True(!Active("GateHide") && Active("GateShow"));
    }

    [Fact]
    public void FinishWinsOnlyForTheRidersLayerAndOnlyDuringPlay()
    {
        Play.Level("segway", false, "wait 0.1\ntrigger Finish Enemy 0");
        Assert.False(GameManager.instance.isVictory);
        // Two touches must print Victory only once, and after the victory the arrow must not turn
        // the wheel motor.
        Assert.Equal("Victory\n", Play.Do("trigger Finish Untagged 8\ntrigger Finish Untagged 8"));
        Play.Do("press RightArrow\nwait 0.1");
        Assert.Equal(0, Play.Get<WheelJoint2D>("Player").motor.motorSpeed);
        // In a fresh level where the body is hit first, touching the finish must not win.
        Play.Level("segway", false, "wait 0.5\ntrigger Body Enemy\ntrigger Finish Untagged 8");
        Assert.False(GameManager.instance.isVictory);
    }
}
