using UnityEngine;
using Xunit;

public class PiecesTests
{
    [Fact]
    public void FinishWinsOnlyForTheRidersLayer()
    {
        Play.Level("segway", false, "wait 0.1\ntrigger Finish Enemy 0");
        Assert.False(GameManager.instance.isVictory);
        Assert.Contains("Victory", Play.Do("trigger Finish Untagged 8"));
        Assert.True(GameManager.instance.isVictory);
    }
}
