/*
 * Shows a message in the speech bubble, checks that its text reads "Hello" half a second later,
 * and checks that the bubble is gone two seconds after that.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTest : GameTest
{
    [Fact]
    public void SpeechBubbleTypesAMessageAndTakesItAway()
    {
        StartGame();
        SpeechBubbleSystem.Instance.ShowMessage("Hello", 1);
        Do("wait 0.5");
        Assert.Equal("Hello", Get<Text>("SpeechText").text);
        Do("wait 2");
        Assert.Null(Host.Find("SpeechBubble"));
    }
}
