/*
 * Drives scene 1 through scripted player commands and checks how the game reacts to them: popping
 * balloons, chests, potions and bubbles by stroking their gesture shapes, the wizard's cast and
 * dodge, the pause menu, game over with saved score and coins, background scrolling and effect
 * cleanup. Each test starts with Play.Scene, which resets prefs, the random seed, time and game
 * state. It then feeds commands to Play.Do and reads the printed look lines through Play's
 * helpers. Play.Do returns only what its own commands printed, so text assertions see just that
 * step. The tests share static state such as GameControl.score, so they run one at a time.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void BalloonPoppedByItsGestureDropsTheEnemyForScoreAndCoins()
	{
		Play.Scene(1);
		// Exactly one balloon is expected to be listed once just over a second has passed.
		Play.Do("wait 1.1");
		string[] balloons = Play.Sprites("BalloonList/Balloon");
		Assert.Single(balloons);
		// Play.Stroke turns the balloon's sprite name into a drag along that shape in
		// Gestures.txt. The output is expected to name the sprite and one of the two hit sounds.
		string said = Play.Do(Play.Stroke(balloons[0]) + "; wait 1");
		Assert.Contains(balloons[0], said);
		Assert.Null(Play.Line("BalloonList/Balloon"));
		Assert.Matches("sound: (golden_knight_grunt|impact)", said);
		Assert.DoesNotContain("EnemyList/", Engine.Look());
		// One kill is expected to give one point and four coins.
		Assert.Equal(1, GameControl.score);
		Assert.Equal(4, GameControl.Money);
		Assert.Equal("score_big_1 alpha=1", Play.Shows("UIRoot/PlayingScore/Score0"));
	}

	[Fact]
	public void StrokeMatchingNoShapeOrAClickPopsNothing()
	{
		Play.Scene(1);
		Play.Do("wait 1.1");
		// The first drag zigzags through seven points that match no shape, and the second is a
		// single point, in effect a click. Neither may print anything or change the score.
		string said = Play.Do("drag 100,100 300,500 120,480 330,90 200,300 210,700 90,650; drag 200,200; wait 0.5");
		Assert.Equal("", said);
		Assert.Single(Play.Sprites("BalloonList/Balloon"));
		Assert.Equal(0, GameControl.score);
	}

	[Fact]
	public void StrokeIsDrawnWhilePlayingAndClearedAfterRelease()
	{
		Play.Scene(1);
		Play.Do("drag 100,100 200,100 300,100");
		// The dots are counted straight after the drag with no wait, so the stroke must still be
		// drawn right at release.
		Assert.True(Play.Count("LinePos/StrokeDot") > 10);
		Play.Do("wait 0.25");
		Assert.Equal(0, Play.Count("LinePos/StrokeDot"));
		// While the pause menu is open no dots may be drawn. Going Menu, Play, Menu checks that
		// resuming and pausing again still leaves drawing off.
		Play.Do("click Menu; click Play; click Menu; drag 100,100 200,100 300,100");
		Assert.Equal(0, Play.Count("LinePos/StrokeDot"));
		// A long stroke, a tiny one and a back-and-forth one follow each other quickly. Dots from
		// the last must still show, and a second later all are cleared while the game keeps
		// playing.
		Play.Do("click Play; drag 100,100 400,100; drag 100,300 110,300; wait 0.1; drag 100,500 300,500 100,500 300,500");
		Assert.True(Play.Count("LinePos/StrokeDot") > 10);
		Play.Do("wait 1");
		Assert.Equal(0, Play.Count("LinePos/StrokeDot"));
		Assert.Equal(GameState.Playing, GameControl.gamestate);
	}

	[Fact]
	public void EnemyLandingEndsTheGame()
	{
		Play.Scene(1);
		Play.Do("wait 0.1");
		// The score is set after the scene starts so the game-over screen shows a known value.
		// Nothing pops the enemy, so after 13 seconds it has landed.
		GameControl.score = 5;
		string said = Play.Do("wait 13");
		Assert.Equal(GameState.GameOver, GameControl.gamestate);
		// The printed best score is the old one, 0, while the prefs afterwards hold the new 5 and
		// a new-best sound is printed.
		Assert.Contains("Score: 5  Best Score:0", said);
		Assert.Matches("sound: new_best_score2?\n", said);
		Assert.Equal(5, PlayerPrefs.GetInt("Score"));
		Assert.Equal("alpha=1", Play.Shows("UIRoot/GameOverMenu"));
		Assert.Equal("font_score_large_5", Play.Digits("UIRoot/GameOverMenu/CurrentScore"));
		Assert.Equal("font_best_medium_5", Play.Digits("UIRoot/GameOverMenu/BestScore"));
		Assert.Equal("coint_font_0", Play.Digits("UIRoot/GameOverMenu/TotalMoney"));
		Assert.Null(Play.Line("UIRoot/PlayingScore"));
		Assert.NotNull(Play.Line("Blend"));
		Assert.NotNull(Play.Line("Column"));
		Assert.NotNull(Play.Line("LandFire"));
		// The first game over shows no ad. ScoreTests checks that an ad comes on every second game
		// over.
		Assert.DoesNotContain("ad: ", said);
		// A game over without a new best score still keeps the coins it earned.
		Play.Do("click GameOverReplay; wait 1.1");
		// One pop then a landing earns four coins but a score of 1, below the saved best of 5. The
		// Money pref still reads 4.
		Play.Do(Play.Stroke(Play.Sprites("BalloonList/Balloon")[0]) + "; wait 15");
		Assert.Equal(GameState.GameOver, GameControl.gamestate);
		Assert.Equal(4, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void ChestOpensByItsIconsGestureOrTheBolt()
	{
		Play.Scene(1);
		Play.Do("wait 1.1");
		Play.Spawn("CreateItemChest");
		string icon = Play.Sprites("ItemChest/Icon")[0];
		// The gesture name is the icon sprite name without its prefix and with its first letter in
		// upper case, so item_chesticon_abc gives Abc.
		string gesture = icon.Substring("item_chesticon_".Length, 1).ToUpper() + icon.Substring("item_chesticon_".Length + 1);
		Play.Do(Play.Stroke(gesture) + "; wait 0.1");
		// Opening the chest adds 21 points and scatters eight coins. The icon goes at once, and
		// the chest itself is gone 0.7 seconds later.
		Assert.Equal(21, GameControl.score);
		Assert.Null(Play.Line("ItemChest/Icon"));
		Assert.Equal(8, Play.Count("Coin"));
		Play.Do("wait 0.7");
		Assert.Null(Play.Line("ItemChest"));
		Play.Spawn("CreateItemChest");
		// Stroking 01, the same gesture the bolt bubble test draws, also opens a second chest,
		// with a thunder sound and another 21 points.
		Assert.Contains("sound: thunder", Play.Do(Play.Stroke("01") + "; wait 0.7"));
		Assert.Equal(42, GameControl.score);
	}

	[Fact]
	public void PotionPopsFiveTimesOrGoesAtItsPathsEnd()
	{
		Play.Scene(1);
		Play.Do("wait 0.1");
		Play.Spawn("CreatePotion");
		var shapes = new HashSet<string>();
		// Each of the five strokes must meet a shape not shown before, and after the fifth the
		// potion is gone.
		for (int i = 0; i < 5; i++)
		{
			Assert.NotNull(Play.Line("Potion"));
			string shape = Play.Sprites("Potion/PotionBalloon")[0];
			Assert.True(shapes.Add(shape), shape + " shown again");
			Play.Do(Play.Stroke(shape) + "; wait 1.1");
		}
		Assert.Null(Play.Line("Potion"));
		Play.Spawn("CreatePotion");
		// A potion left alone is still there at 19.9 seconds and gone by 20.1, at the end of its
		// path.
		Play.Do("wait 19.9");
		Assert.NotNull(Play.Line("Potion"));
		Play.Do("wait 0.2");
		Assert.Null(Play.Line("Potion"));
		// Reflection reads the private OnGesturedised delegate field of the game's DisTinguish
		// instance. No PotionControl handler may be left subscribed once both potions are gone.
		var gestured = (System.Delegate)typeof(DisTinguish).GetField("OnGesturedised", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameControl.Instance.Distinguish);
		Assert.DoesNotContain(gestured.GetInvocationList(), handler => handler.Target is PotionControl);
	}

	[Fact]
	public void BubbleSlowDownRestoresTimeAfterThreeSeconds()
	{
		// The setup runs after PlayerPrefs.DeleteAll and before the load, so the scene sees the 00
		// key set to true and the bubble then shows 00.
		Play.Scene(1, () => PlayerPrefs.SetString("00", "true"));
		Play.Do("wait 0.1");
		Play.Spawn("CreateBubble");
		Assert.Equal("00", Play.Sprites("Bubble/Icon")[0]);
		Play.Do("wait 1; " + Play.Stroke("00"));
		Assert.Null(Play.Line("Bubble"));
		// Stroking the bubble halves Time.timeScale and shows the Blend overlay.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.NotNull(Play.Line("Blend"));
		// A dodge that starts at half speed and ends at full speed still stops at its target.
		Play.Do("wait 5.8; drag 200,200 210,200");
		// Full speed must come back between the 5.8 and 6.1 second marks after the stroke, and the
		// overlay goes with it.
		Assert.Equal(0.5f, Time.timeScale);
		Play.Do("wait 0.3");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Line("Blend"));
		Play.Do("wait 1");
		// The exact x of -120 shows that the dodge still landed on its target although the speed
		// changed while it ran.
		Assert.StartsWith("UIRoot/Wizard (-120.00, -330.00)", Play.Line("UIRoot/Wizard"));
	}

	[Fact]
	public void BubbleBoltStrikesEveryEnemy()
	{
		Play.Scene(1, () => PlayerPrefs.SetString("01", "true"));
		Play.Do("wait 1.1");
		Play.Spawn("CreateBubble");
		Play.Do(Play.Stroke("01"));
		// The Flash under Blend must show right after the stroke, and the whole overlay must be
		// gone a second later. The one enemy struck gives a score of 1.
		Assert.NotNull(Play.Line("Blend/Flash"));
		Play.Do("wait 1");
		Assert.Null(Play.Line("Blend"));
		Assert.Equal(1, GameControl.score);
		Assert.DoesNotContain("EnemyList/", Engine.Look());
	}

	[Fact]
	public void BubbleBurnRaisesTheWallAndALandingEnemyBurnsAndCounts()
	{
		Play.Scene(1, () => PlayerPrefs.SetString("02", "true"));
		Play.Do("wait 0.1");
		Play.Spawn("CreateBubble");
		Play.Do(Play.Stroke("02") + "; wait 1");
		// Burning raises FireWall to y -0.95. An enemy landing meanwhile counts a point and does
		// not end the game. Within another 1.6 seconds Burned clears and the wall drops back to
		// -1.6.
		Assert.True(GameControl.Instance.Burned);
		Assert.Equal(-0.95f, Play.Y("FireWall"), 2);
		Play.Do("wait 13");
		Assert.Equal(GameState.Playing, GameControl.gamestate);
		Assert.Equal(1, GameControl.score);
		Assert.Equal(-0.95f, Play.Y("FireWall"), 2);
		Play.Do("wait 1.6");
		Assert.False(GameControl.Instance.Burned);
		Assert.Equal(-1.6f, Play.Y("FireWall"), 2);
	}

	[Fact]
	public void WizardCastsAndDodgesOnReleaseThenIdles()
	{
		Play.Scene(1);
		Play.Do("wait 1");
		// Idle frames are wizard_06 to wizard_11. The space after the group makes the pattern
		// match the whole sprite name.
		Assert.Matches("wizard_(0[6-9]|1[01]) ", Play.Shows("UIRoot/Wizard/Body"));
		Assert.StartsWith("UIRoot/Wizard/Body (0.00, -330.00)", Play.Line("UIRoot/Wizard/Body"));
		// A short drag counts as a release, which casts and dodges. 0.2 seconds later the body
		// shows frames 18 to 23 and the wizard has moved 60 units to either side.
		Play.Do("drag 200,200 210,200; wait 0.2");
		Assert.Matches("wizard_(1[89]|2[0-3]) ", Play.Shows("UIRoot/Wizard/Body"));
		Assert.Matches(@"^UIRoot/Wizard \(-?60\.00, -330\.00\)", Play.Line("UIRoot/Wizard"));
		Play.Do("wait 0.5");
		Assert.Matches("wizard_(0[6-9]|1[01]) ", Play.Shows("UIRoot/Wizard/Body"));
	}

	[Fact]
	public void PauseResumeReplayAndQuit()
	{
		Play.Scene(1);
		Play.Do("wait 1.1; click Menu");
		Assert.Equal("alpha=1", Play.Shows("UIRoot/PauseMenu"));
		Assert.Equal(GameState.Menu, GameControl.gamestate);
		string paused = Engine.Look();
		Play.Do("wait 1");
		// While paused, timeScale is 0 and the look output after a second's wait must be
		// identical, so nothing moves.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(paused, Engine.Look());
		Play.Do("click Play; wait 1");
		Assert.Equal("alpha=0", Play.Shows("UIRoot/PauseMenu"));
		Assert.Equal(GameState.Playing, GameControl.gamestate);
		// Replay from the pause menu must restore full speed, clear the balloons and hide the
		// menu, all without a further wait.
		Play.Do("click Menu; click Replay");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Line("BalloonList/Balloon"));
		Assert.Equal("alpha=0", Play.Shows("UIRoot/PauseMenu"));
		Assert.Contains("quit", Play.Do("click Menu; click Quit; look"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MoreGamesOpensTheStoreLink()
	{
		Play.Scene(1);
		Assert.Contains("url: https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", Play.Do("click Menu; click MoreGame"));
		Play.Do("click Play");
		// GameOver is called directly, so the shop opens without waiting for an enemy to land.
		GameControl.Instance.GameOver();
		// The shop's button is expected to print a different store address from the pause menu's
		// button.
		Assert.Contains("url: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", Play.Do("click Shop; click ShopMoreGame"));
	}

	[Fact]
	public void BackgroundScrollsWithEndlessTiles()
	{
		Play.Scene(1);
		Play.Do("wait 1");
		Assert.Equal(2, Play.Count("Background/BackgroundTile"));
		Assert.StartsWith("Background/BackgroundTile (0.20, 0.60)", Play.Line("Background/BackgroundTile"));
		Play.Do("wait 6.5");
		Assert.Equal(2, Play.Count("Background/BackgroundTile"));
		// Two tiles stay throughout. The first tile's x falls from 0.20 to 0.06 in 6.5 seconds,
		// about 0.02 per second, while y stays at 0.60.
		Assert.StartsWith("Background/BackgroundTile (0.06, 0.60)", Play.Line("Background/BackgroundTile"));
	}

	[Fact]
	public void EffectsRemoveThemselves()
	{
		Play.Scene(1);
		Play.Do("wait 1.1");
		Play.Do(Play.Stroke(Play.Sprites("BalloonList/Balloon")[0]) + "; wait 1");
		// A pop leaves an explosion, four coins and at least three particles. All of them must
		// remove themselves within three seconds.
		Assert.NotNull(Play.Line("Explosion"));
		Assert.Equal(4, Play.Count("Coin"));
		Assert.True(Play.Count("EnemyParticle") >= 3);
		Play.Do("wait 3");
		Assert.Null(Play.Line("Explosion"));
		Assert.Null(Play.Line("Coin"));
		Assert.Null(Play.Line("EnemyParticle"));
	}
}
