/*
 * Drives the shop through scripted waits and clicks after a game over, checking the coin balance,
 * saved preferences, unlocked item indices, and sprite names and alpha at UI paths. Each test
 * starts from OpenShopAfterGameOver, which loads scene 1, sets the money, ends the game and opens
 * the shop.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Reads the shop price as one number: for example "coint_font_5 coint_font_0 coint_font_0"
	/// loses its prefixes and spaces and becomes "500".
	/// </summary>
	static string Price()
	{
		return Play.Digits("UIRoot/ShopMenu/MoneyList", "Money").Replace("coint_font_", "").Replace(" ", "");
	}

	static void OpenShopAfterGameOver(int money)
	{
		Play.Scene(1);
		Play.Do("wait 0.1");
		// Money is set before GameOver, so the shop opens with exactly the balance the tests
		// compare against.
		GameControl.Money = money;
		GameControl.Instance.GameOver();
		Play.Do("click Shop; wait 1");
	}

	[Fact]
	public void ShopBuysAnItemShowsItsPreviewAndQuitSavesCoins()
	{
		OpenShopAfterGameOver(600);
		Assert.Equal("alpha=1", Play.Shows("UIRoot/ShopMenu"));
		Assert.Equal("alpha=0", Play.Shows("UIRoot/GameOverMenu"));
		Assert.Equal("alpha=0", Play.Shows("UIRoot/GameOverMenu/CurrentScore"));
		Assert.Equal("gui_icon_slowdown alpha=1", Play.Shows("UIRoot/ShopMenu/Item"));
		Assert.Null(Play.Line("UIRoot/ShopMenu/PreViewShow"));
		Play.Do("click BuyBtn; wait 0.5");
		// The first item costs 500, so 600 leaves 100.
		Assert.Equal(100, GameControl.Money);
		Assert.Equal("true", PlayerPrefs.GetString("00"));
		Assert.Contains(0, GameControl.Instance.CanCreateItemIndex);
		Assert.StartsWith("spell_unlocked", Play.Shows("UIRoot/ShopMenu/BuyBtn"));
		Assert.Equal("shop_preview_slowdown alpha=1", Play.Shows("UIRoot/ShopMenu/PreView"));
		Assert.Matches("slowdown_0[0-3] ", Play.Shows("UIRoot/ShopMenu/PreViewShow"));
		Assert.Equal("coint_font_1 coint_font_0 coint_font_0", Play.Digits("UIRoot/GameOverMenu/TotalMoney"));
		// Once the item is unlocked, a second click on BuyBtn is reported as having no button to
		// click.
		Assert.Contains("no button BuyBtn", Play.Do("click BuyBtn"));
		Play.Do("click ShopQuit");
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.Equal("alpha=0", Play.Shows("UIRoot/ShopMenu"));
		Assert.Equal("alpha=1", Play.Shows("UIRoot/GameOverMenu"));
		Assert.Equal("alpha=1", Play.Shows("UIRoot/GameOverMenu/CurrentScore"));
		Assert.Equal("alpha=1", Play.Shows("UIRoot/GameOverMenu/BestScore"));
		Assert.Null(Play.Line("UIRoot/ShopMenu/ShopKeeper"));
	}

	[Fact]
	public void TooLittleMoneyBuysNothing()
	{
		// 499 is one coin under the 500 price, the boundary at which buying must change nothing.
		OpenShopAfterGameOver(499);
		Play.Do("click BuyBtn");
		Assert.Equal(499, GameControl.Money);
		Assert.Equal("", PlayerPrefs.GetString("00"));
		Assert.StartsWith("shop_buy_button", Play.Shows("UIRoot/ShopMenu/BuyBtn"));
		Assert.Empty(GameControl.Instance.CanCreateItemIndex);
	}

	[Fact]
	public void PricesShowTheirDigitsAcrossNextAndLastWrapping()
	{
		OpenShopAfterGameOver(0);
		Assert.Equal("500", Price());
		Play.Do("click Next");
		Assert.Equal("2000", Price());
		// From the second item, two Last clicks wrap past the first item to the final one, priced
		// 20000; a later Next wraps back to 500.
		Play.Do("click Last; click Last");
		Assert.Equal("20000", Price());
		Play.Do("wait 1");
		Assert.Equal("gui_icon_dragon alpha=1", Play.Shows("UIRoot/ShopMenu/Item"));
		Play.Do("click Next");
		Assert.Equal("500", Price());
		Play.Do("click Last; click Last");
		Assert.Equal("15000", Price());
		Play.Do("click Last; click Last; click Last");
		Assert.Equal("8000", Price());
	}
}
