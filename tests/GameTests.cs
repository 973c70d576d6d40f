using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void BalloonPoppedByItsGestureDropsTheEnemyForScoreAndCoins()
	{
		Play.Scene(1);
		Play.Do("wait 1.1");
		string[] balloons = Play.Sprites("BalloonList/Balloon");
		Assert.Single(balloons);
		string said = Play.Do(Play.Stroke(balloons[0]) + "; wait 1");
		Assert.Contains(balloons[0], said);
		Assert.Null(Play.Line("BalloonList/Balloon"));
		Assert.Matches("sound: (golden_knight_grunt|impact)", said);
		Assert.DoesNotContain("EnemyList/", Engine.Look());
		Assert.Equal(1, GameControl.score);
		Assert.Equal(4, GameControl.Money);
		Assert.Equal("score_big_1 alpha=1", Play.Shows("UIRoot/PlayingScore/Score0"));
	}
}
