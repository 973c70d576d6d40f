/*
 * Checks that scores, best scores and coin totals are split into digit sprites on the playing HUD
 * and the game-over menu, and that game-over ads alternate.
 */
using UnityEngine;
using Xunit;

public class ScoreTests
{
	/// <summary>
	/// Each row gives a score, a money total and their expected digits, most significant first. For
	/// 347, Score0 to Score2 read 3 4 7 once the prefix is stripped.
	/// </summary>
	[Theory]
	[InlineData(7, 0, "7", "0")]
	[InlineData(42, 50, "4 2", "5 0")]
	[InlineData(347, 1234, "3 4 7", "1 2 3 4")]
	public void ScoreBestAndCoinsShowTheirDigits(int score, int money, string digits, string coins)
	{
		Play.Scene(1);
		Play.Do("wait 0.1");
		GameControl.score = score;
		GameControl.Instance.ShowScore();
		Assert.Equal(digits, Play.Digits("UIRoot/PlayingScore", "Score").Replace("score_big_", ""));
		GameControl.Money = money;
		// With fresh prefs the best score equals this score, so the current and best rows show the
		// same digits.
		GameControl.Instance.GameOver();
		Play.Do("wait 0.1");
		Assert.Equal(digits, Play.Digits("UIRoot/GameOverMenu/CurrentScore").Replace("font_score_large_", ""));
		Assert.Equal(digits, Play.Digits("UIRoot/GameOverMenu/BestScore").Replace("font_best_medium_", ""));
		Assert.Equal(coins, Play.Digits("UIRoot/GameOverMenu/TotalMoney").Replace("coint_font_", ""));
	}

	[Fact]
	public void AnAdShowsOnEverySecondGameOver()
	{
		Play.Scene(1);
		// Four game overs run in a row, and only the second and fourth may print an ad. Each check
		// reads only the output from that call onward.
		for (int i = 1; i <= 4; i++)
		{
			Play.Do("wait 0.1");
			int from = Play.Output.Length;
			GameControl.Instance.GameOver();
			Assert.Equal(i % 2 == 0, Play.Output.Substring(from).Contains("ad: video"));
			Play.Do("click GameOverReplay");
		}
	}
}
