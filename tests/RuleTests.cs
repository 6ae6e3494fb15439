/*
 * Checks the game's rules at their edges, on the fresh launch that Play provides. It covers
 * continuing a dialogue with nothing open, with one line or with a new list, and which health and
 * coin values end the game. It also checks that the noise function stays in range, changes
 * smoothly and repeats for the same input.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the play rests on, where a fault would hide.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ContinueHidesAfterTheLastLineAndIgnoresAnEmptyList()
    {
        var manager = Level();
        // Continuing with no dialogue open leaves it hidden.
        manager.continueGame();
        Assert.Equal(0, Get<CanvasGroup>("Dialogue").alpha);

        manager.ShowSignText(new List<string> { "only" }, Obj("Sign").transform);
        // One continue closes a one-line list and restores timeScale 1.
        manager.continueGame();
        Assert.Equal(0, Get<CanvasGroup>("Dialogue").alpha);
        Assert.Equal(1, Time.timeScale);
        var lines = new List<string> { "first", "second" };
        manager.ShowSignText(lines, Obj("Sign").transform);
        Assert.Equal("first", Get<Text>("DialogueText").text);
    }

    [Theory]
    [InlineData(1f, 4, false)]
    [InlineData(0f, 4, true)]
    [InlineData(100f, 0, true)]
    public void GameOverNeedsNoHealthLeftOrAllCoins(float health, int maxCoins, bool over)
    {
        var manager = Level();
        manager.health = health;
        manager.maxCoins = maxCoins;
        Run("frames 1");
        Assert.Equal(over, Obj("UI").transform.Find("GameOver").gameObject.activeSelf);
    }

    [Fact]
    public void NoiseIsInRangeSmoothAndRepeatable()
    {
        // 2000 samples along a slanted line with steps of 0.037 and 0.011.
        var values = Enumerable.Range(0, 2000).Select(i => Util.Noise.GetNoise(i * 0.037, i * 0.011 - 3, 0.5)).ToList();
        Assert.All(values, v => Assert.InRange(v, 0f, 1f));
        Assert.True(values.Max() - values.Min() > 0.3f);
        // Adjacent samples differ by under 0.1 at this step size.
        for (int i = 1; i < values.Count; i++) Assert.True(System.Math.Abs(values[i] - values[i - 1]) < 0.1f);
        Assert.Equal(Util.Noise.GetNoise(12.3, -4.5, 6.7), Util.Noise.GetNoise(12.3, -4.5, 6.7));
    }
}
