/*
 * Drives the menu in scene 0 through the Play helpers. It checks which scene each button route
 * loads, as recorded in Play.Loaded, and which Quit flags the route sets. It also checks the
 * empty-name prompt, the fallback port, the close buttons and the double-Escape quit.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadingStepOpensTheMenuWithThisMachinesAddress()
    {
        Play.Boot();
        Assert.Equal(new[] { 0 }, Play.Loaded);
        Assert.Contains("加载结束", Play.Log);
        Assert.True(Quit._instance);
        // The expected address is read from the stub property itself, so the check holds on any
        // machine.
        Assert.Equal(Network.player.ipAddress, Quit._instance.creatConnetIpText.text);
        Assert.False(Play.Shown("PromptImage"));
        Assert.False(Play.Shown("Stand-aloneImage"));
    }

    [Theory]
    [InlineData("DontOnlineButton", "StandaloneButton", 3)]
    [InlineData("DontOnlineButton", "GuardsButton", 4)]
    [InlineData("OnlineButton", "StartButton", 1)]
    [InlineData("LANButton", "CreatButton", 2)]
    [InlineData("LANButton", "ConnetButton", 2)]
    public void EachRouteOpensItsScene(string panelButton, string button, int scene)
    {
        Play.Boot();
        Play.Type("NameText", "Ann");
        Play.Click(panelButton);
        Play.Click(button);
        // The online route first shows a prompt text and loads its scene only after ConfirmButton
        // is clicked.
        if (scene == 1)
        {
            Assert.Equal("服务器不稳定可能在维护中", Play.Text("PromptText"));
            Play.Click("ConfirmButton");
        }
        Assert.Equal(new[] { 0, scene }, Play.Loaded);
        // isRJ is set for scenes 3 and 4, isLan only for scene 2, and isHost only through
        // CreatButton.
        Assert.Equal(scene > 2, Quit._instance.isRJ);
        Assert.Equal(scene == 2, Quit._instance.isLan);
        Assert.Equal(button == "CreatButton", Quit._instance.isHost);
    }

    [Fact]
    public void EmptyNameOnlyShowsThePromptAndPortsFallBackTo7777()
    {
        Play.Boot();
        Play.Click("LANButton");
        Play.Click("CreatButton");
        Assert.True(Play.Shown("PromptImage"));
        // No port was typed, so creatPort falls back to 7777.
        Assert.Equal(7777, Quit._instance.creatPort);
        Play.Click("ConfirmButton");
        Assert.False(Play.Shown("PromptImage"));
        Assert.False(Play.Shown("Stand-aloneImage"));

        Play.Click("LANButton");
        Play.Type("ConnetIpText", "10.1.2.3");
        Play.Type("ConnetPortText", "9000");
        Play.Click("ConnetButton");
        Assert.Equal(9000, Quit._instance.creatPort);
        Assert.Equal("10.1.2.3", Quit._instance.creatIp);
        // The typed address and port are kept, yet with no name no scene past 0 loads.
        Assert.Equal(new[] { 0 }, Play.Loaded);

        Play.Click("CloseButton");
        Assert.False(Play.Shown("Stand-aloneImage"));
        Play.Click("OnlineButton");
        Play.Click("CloseButton2");
        Play.Click("DontOnlineButton");
        Play.Click("CloseButton3");
        Assert.False(Play.Shown("LineImage") || Play.Shown("DontLineImage"));
    }

    [Fact]
    public void EscapeTwiceWithinOneAndAHalfSecondsQuits()
    {
        Play.Boot();
        Play.Key(KeyCode.Escape);
        Assert.True(Play.Shown("QuitText"));
        // The quit text is gone 46 runs after the first press. A third press 40 runs after the
        // second still quits, so the second press opened a new window.
        Play.Run(46);
        Assert.False(Play.Shown("QuitText"));
        Play.Key(KeyCode.Escape);
        Assert.False(Application.quitRequested);
        Play.Run(40);
        Play.Key(KeyCode.Escape);
        Assert.True(Application.quitRequested);
    }
}
