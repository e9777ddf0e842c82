using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FreshMenuOpensOnModesWithOnlyLevelOneOpen()
    {
        Assert.Contains("button Survival", Do("show"));
        Do("click LevelList");
        string screen = Do("show");
        Assert.DoesNotContain("Locked1:", screen);
        Assert.Contains("text Locked2: locked", screen);
        Assert.Contains("text Locked10: locked", screen);
    }
}
