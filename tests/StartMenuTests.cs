/*
 * Drives the start scene with scripted waits and clicks, checking the logo intro, the menu
 * fade-in, loading the game, the pausing options panel and the saved sound and music toggles.
 * Tests that click menu buttons first wait 5.1 seconds so the intro has finished.
 */
using UnityEngine;
using Xunit;

public class StartMenuTests
{
	[Fact]
	public void LogoPlaysThenMenuFadesIn()
	{
		Play.Scene(0);
		// One second in, the logo is still playing and Start cannot be clicked yet, which the log
		// reports as no button.
		string intro = Play.Do("wait 1; click Start; wait 1.5");
		Assert.Contains("no button Start", intro);
		Assert.Equal("start_body alpha=1", Play.Shows("StartMenu/Body"));
		Assert.Equal("alpha=0", Play.Shows("StartMenu"));
		Assert.NotNull(Play.Line("StartLog"));
		Assert.Contains("sound: ralnozo", intro);
		string shown = Play.Do("wait 3");
		Assert.Null(Play.Line("StartLog"));
		Assert.Equal("alpha=1", Play.Shows("StartMenu"));
		Assert.Contains("sound: title_intro", shown);
	}

	[Fact]
	public void StartLoadsTheGame()
	{
		Play.Scene(0);
		string said = Play.Do("wait 5.1; click Start");
		Assert.Contains("sound: click_start", said);
		Assert.Null(Play.Line("StartMenu"));
		Assert.NotNull(Play.Line("GameController"));
		Play.Do("wait 1.2");
		Assert.Equal(1, Play.Count("EnemyList/NormalEnemy0") + Play.Count("EnemyList/NormalEnemy1") + Play.Count("EnemyList/NormalEnemy2"));
	}

	[Fact]
	public void OptionsPauseUntilClosed()
	{
		Play.Scene(0);
		Play.Do("wait 5.1; click Option");
		// Opening options stops time by setting the time scale to 0, and closing it restores 1.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Play.Line("StartMenu/OptionMenu/Audio"));
		Assert.Equal("mask alpha=0.55", Play.Shows("StartMenu/Mask"));
		Play.Do("click OptionClose");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Line("StartMenu/OptionMenu"));
		Assert.Equal("mask alpha=0", Play.Shows("StartMenu/Mask"));
	}

	[Fact]
	public void SoundAndMusicTogglesAreSavedAndSilenceSounds()
	{
		Play.Scene(0);
		Play.Do("wait 5.1; click Option; click Audio; click Music");
		// The default of 1 means that reading 0 proves the toggle wrote the preference.
		Assert.Equal(0, PlayerPrefs.GetFloat("sound", 1));
		Assert.Equal(0, PlayerPrefs.GetFloat("music", 1));
		Assert.DoesNotContain("sound:", Play.Do("click Option"));
		// Reloading the scene checks that the off state comes back from the saved preferences.
		Engine.LoadScene(0);
		Play.Do("wait 5.1; click Option");
		Assert.StartsWith("credits_sfx_off_button", Play.Shows("StartMenu/OptionMenu/Audio"));
		Assert.StartsWith("credits_music_off_button", Play.Shows("StartMenu/OptionMenu/Music"));
		Play.Do("click Audio");
		Assert.Equal(1, PlayerPrefs.GetFloat("sound", 0));
		Assert.Contains("sound: click_start", Play.Do("click Music"));
		Assert.StartsWith("credits_sfx_on_button", Play.Shows("StartMenu/OptionMenu/Audio"));
	}
}
