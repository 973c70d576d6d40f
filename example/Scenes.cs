// The two scenes as the editor would hold them: scene 0 the start menu, scene 1 the game, with the
// prefabs the scripts instantiate (kept inactive). UI positions are in pixels, the game's in world units.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Build(int index)
	{
		GameObject camera = Make("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		if (index == 0) StartMenu(); else Game();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.activeSelf = active;
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static UISprite Widget(GameObject go, string spriteName, UIAtlas atlas = null)
	{
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.atlas = atlas;
		return sprite;
	}

	static UIButton Button(string name, GameObject parent, float x, float y, Action click)
	{
		GameObject go = Make(name, parent, x, y);
		Widget(go, name.ToLowerInvariant() + "_button");
		UIButton button = go.AddComponent<UIButton>();
		button.onClick = click;
		return button;
	}

	static UIAtlas Atlas(string name, GameObject parent, IEnumerable<string> sprites, string tag = null)
	{
		UIAtlas atlas = Make(name, parent, tag: tag).AddComponent<UIAtlas>();
		foreach (string s in sprites) atlas.spriteList.Add(new UISpriteData { name = s, width = 64, height = 64 });
		return atlas;
	}

	static IEnumerable<string> Frames(string prefix, int count)
	{
		return Enumerable.Range(0, count).Select(i => prefix + i.ToString("00"));
	}

	static void StartMenu()
	{
		GameObject menu = Make("StartMenu");
		StartMenuControl control = menu.AddComponent<StartMenuControl>();
		control.BodySpriteSpecial = "start_body_pressed";
		menu.AddComponent<UIWidget>();
		Widget(Make("Body", menu, 0, 150), "start_body");
		GameObject options = Make("OptionMenu", menu, active: false);
		Button("Audio", options, -60, 0, control.AudioBtnDown);
		Button("Music", options, 60, 0, control.MusicBtnDown);
		Button("OptionClose", options, 0, -100, control.MenuQuit);
		Widget(Make("Mask", menu), "mask").color = new Color(0, 0, 0, 0);
		Button("Start", menu, 0, -100, control.StartBtnDown);
		Button("Option", menu, 0, -200, control.OptionBtnDown);

		GameObject log = Make("StartLog", null, 0, 100);
		Widget(log, "log_00", Atlas("LogAtlas", null, Frames("log_", 10)));
		StartLogAnim anim = log.AddComponent<StartLogAnim>();
		anim.type = AnimType.Once;
		anim.Delaytime = 0.5f;
		anim.FrameRate = 5;
		anim.endindex = 9;
	}

	static void Game()
	{
		GameObject ui = Make("UIRoot");
		GameControl game = Make("GameController").AddComponent<GameControl>();

		// Shared sprite tables: the button atlas holds the shop's item icons.
		GameObject atlases = Make("Atlases");
		string[] icons = { "gui_icon_slowdown", "gui_icon_bolt", "gui_icon_extralife", "gui_icon_cannon", "gui_icon_frog", "gui_icon_speedup", "gui_icon_explosion", "gui_icon_dragon" };
		UIAtlas buttonAtlas = Atlas("ButtonAtlas", atlases, icons, "ButtonAtlas");
		UIAtlas wizardAtlas = Atlas("WizardAtlas", atlases, Frames("wizard_", 24));

		GameObject blend = Make("Blend", null, 0, 0, active: false);
		blend.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 160f / 255f);
		blend.AddComponent<Animator>().enabled = false;
		Make("Flash", blend, active: false).AddComponent<SpriteRenderer>();
		game.Blend = blend;

		GameObject background = Make("Background");
		GameObject tilePrefab = Tile(null, 0, false);
		tilePrefab.GetComponent<HorizontalScroll>().PrefabSprite = tilePrefab;
		Tile(background, 0, true).GetComponent<HorizontalScroll>().PrefabSprite = tilePrefab;

		// The wizard and its four animations of six frames each.
		GameObject wizard = Make("Wizard", ui, 0, -330, "Wizard");
		WizardAnimControl wizardAnim = wizard.AddComponent<WizardAnimControl>();
		wizardAnim.StartAnim = Animation(0, 0);
		wizardAnim.Idle = Animation(6, 0);
		wizardAnim.Spellcast = Animation(12, 0);
		wizardAnim.Cast = Animation(18, 8);
		WizardMoveControl move = wizard.AddComponent<WizardMoveControl>();
		move.MaxX = 150;
		move.MinX = -150;
		move.XCastoffset = 60;
		move.CastMoveSpeed = 600;
		Widget(Make("Body", wizard), "wizard_00", wizardAtlas);
		Widget(Make("Head", wizard, 0, 40), "wizard_head", wizardAtlas);

		Make("EnemyList", tag: "EnemyList");
		Make("BalloonList", tag: "BalloonList");
		Make("LinePos", tag: "LinePos");

		GameObject gestures = Make("GestureDis", tag: "GestureDis");
		DisTinguish distinguish = gestures.AddComponent<DisTinguish>();
		distinguish.LinePrefab = Sprite("StrokeDot", 4);
		PointCloudRecognizer recognizer = gestures.AddComponent<PointCloudRecognizer>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Gestures.txt")))
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 3) continue;
			recognizer.Templates.Add(new PointCloudGestureTemplate { name = words[0], points = words.Skip(1).Select(w => (Vector2)Program.Point(w)).ToArray() });
		}

		// The in-game score row, its three digits, and the fire wall.
		GameObject scoreRow = Make("PlayingScore", ui);
		game.PlayingScoreshow = Enumerable.Range(0, 3).Select(i => { GameObject d = Make("Score" + i, scoreRow, active: false); Widget(d, "score_big_0", buttonAtlas); return d; }).ToArray();
		GameObject wall = Make("FireWall", null, 0, -1.6f);
		fire fireWall = wall.AddComponent<fire>();
		fireWall.FrameRate = 8;
		TweenPosition tween = wall.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -1.6f, 0);
		tween.to = new Vector3(0, -0.95f, 0);
		tween.duration = 0.5f;
		for (int i = 0; i < 3; i++) Widget(Make("Flame" + i, wall, 0.48f * (i - 1), 0), "ge_extralife_firewall_01");

		// Menus: the playing menu, pause, game over and shop.
		PlayingMenuControl menu = Make("PlayingMenu", ui).AddComponent<PlayingMenuControl>();
		menu.Blend = blend;
		Button("Menu", ui, 200, 360, menu.MenuDown);
		GameObject pause = Make("PauseMenu", ui);
		menu.PauseMenuPanel = Panel(pause, 0);
		Button("Play", pause, 0, 100, menu.PlayDown);
		Button("Replay", pause, 0, 0, menu.ReplayDown);
		Button("Quit", pause, 0, -100, menu.QuitDown);
		Button("MoreGame", pause, 0, -200, menu.MoreGameBtnDown);
		GameObject over = Make("GameOverMenu", ui, tag: "GameOverMenu");
		menu.GameOverMenuPanel = Panel(over, 0);
		Button("GameOverReplay", over, -100, -200, menu.ReplayDown);
		Button("Shop", over, 100, -200, menu.ShopBtnDown);
		Panel(Make("CurrentScore", over, tag: "CurrentScore"), 1);
		Panel(Make("BestScore", over, tag: "BestScore"), 1);
		Make("TotalMoney", over, tag: "TotalMoney");

		GameObject shopMenu = Make("ShopMenu", ui, tag: "ShopMenu");
		menu.ShopMenuPanel = Panel(shopMenu, 0);
		string[] previews = { "slowdown", "lightning", "fire", "tower", "frog", "speedup", "bullets", "dragon" };
		ShopControl shop = shopMenu.AddComponent<ShopControl>();
		shop.PreViewAtlas = previews.Select(p => Atlas("Preview_" + p, atlases, Frames(p + "_", 4))).ToArray();
		shop.FrameRate = 8;
		GameObject keeper = Make("ShopKeeper", shopMenu, 0, 250, active: false);
		shop.anim = keeper.AddComponent<Animator>();
		menu.ShopKeeper = keeper;
		shop.ItemBg = Widget(Make("ItemBg", shopMenu), "shop_vial_light_brown");
		shop.Item = Widget(Make("Item", shopMenu), "gui_icon_slowdown", buttonAtlas);
		shop.PreViewSprite = Widget(Make("PreView", shopMenu, 0, 120), "shop_preview_slowdown_locked");
		shop.PreViewShow = Widget(Make("PreViewShow", shopMenu, 0, 120, active: false), "slowdown_00");
		GameObject money = Make("MoneyList", shopMenu, 0, -80);
		shop.MoneyList = money.transform;
		for (int i = 0; i < 5; i++) Widget(Make("Money" + i, money, 13 * i, 0, active: i < 3), "coint_font_0");
		Button("BuyBtn", shopMenu, 0, -150, shop.BuyBtnDown);
		Button("Next", shopMenu, 150, 0, shop.NextBtnDown);
		Button("Last", shopMenu, -150, 0, shop.LastBtnDown);
		Button("ShopMoreGame", shopMenu, 0, -250, shop.MoreGameBtnDown);
		Button("ShopQuit", shopMenu, 200, 360, menu.ShopQuitDown);

		// The spawner and its prefabs.
		EnemyCreateControl creator = Make("EnemyCreator", tag: "EnemyCreator").AddComponent<EnemyCreateControl>();
		creator.CreatePos = new Vector3(0, 1.0f, 0);
		creator.Xoffset = 0.45f;
		GameObject particle = Sprite("EnemyParticle", 1);
		Enemyparticle pieces = particle.AddComponent<Enemyparticle>();
		pieces.MinAngleSpeed = 90;
		pieces.MaxAngleSpeed = 360;
		pieces.Velocity = 1.2f;
		particle.AddComponent<Rigidbody2D>();
		GameObject coin = Sprite("Coin", 1);
		coin.AddComponent<Animator>();
		coin.AddComponent<Rigidbody2D>();
		GoldControl gold = coin.AddComponent<GoldControl>();
		gold.VelocityX = 0.5f;
		gold.VelocityY = 1.5f;
		GameObject balloon = Sprite("Balloon", 1);
		balloon.AddComponent<Animator>().enabled = false;
		balloon.AddComponent<DistanceJoint2D>().distance = 0.3f;
		balloon.AddComponent<Balloon>();
		EnemyControl normal = Enemy("NormalEnemy0", balloon, particle, coin);
		creator.NormalEnemys = new[] { normal.gameObject, Enemy("NormalEnemy1", normal), Enemy("NormalEnemy2", normal) };
		creator.BigEnemy = Enemy("BigEnemy", normal);
		creator.DarkEnemy = Enemy("DarkEnemy", normal);

		GameObject chest = Sprite("ItemChest", 1);
		chest.AddComponent<Animator>();
		ItemChestControl chestControl = chest.AddComponent<ItemChestControl>();
		chestControl.MoveSpeed = 0.12f;
		chestControl.Item_Icon = Make("Icon", chest, 0, 0.05f);
		chestControl.Item_Icon.AddComponent<SpriteRenderer>();
		chestControl.Particles = particle;
		chestControl.MoneyPrefab = coin;
		creator.ItemChest = chest;

		GameObject potion = Make("Potion", active: false);
		PotionControl potionControl = potion.AddComponent<PotionControl>();
		potionControl.paths = new[] { new Vector3(-0.5f, 0.7f, 0), new Vector3(0, 0.4f, 0), new Vector3(0.5f, 0.7f, 0), new Vector3(0.9f, 0.5f, 0) };
		potionControl.balloon = Make("PotionBalloon", potion);
		potionControl.balloon.AddComponent<SpriteRenderer>();
		potionControl.balloon.AddComponent<Animator>().enabled = false;
		creator.Potion = potion;

		GameObject bubble = Sprite("Bubble", 1);
		BubbleControl bubbleControl = bubble.AddComponent<BubbleControl>();
		bubbleControl.MoveSpeed = 0.12f;
		bubbleControl.ParticleTime = 0.5f;
		bubbleControl.Icon = Make("Icon", bubble);
		bubbleControl.Icon.AddComponent<SpriteRenderer>();
		GameObject bubblePar = Sprite("BubbleParticle", 1);
		bubblePar.AddComponent<Animator>().enabled = false;
		bubblePar.AddComponent<Bubblepar>().Vspeed = 0.05f;
		bubbleControl.ParticlePrefab = bubblePar;
		creator.BubblePrefab = bubble;
	}

	static UIPanel Panel(GameObject go, float alpha)
	{
		UIPanel panel = go.AddComponent<UIPanel>();
		panel.alpha = alpha;
		return panel;
	}

	/// <summary>An inactive prefab with a SpriteRenderer.</summary>
	static GameObject Sprite(string name, float scale)
	{
		GameObject go = Make(name, active: false);
		go.AddComponent<SpriteRenderer>();
		go.transform.localScale = new Vector3(scale, scale, 1);
		return go;
	}

	/// <summary>An effect that removes itself when the animation on its first child ends.</summary>
	static GameObject Effect(string name)
	{
		GameObject go = Make(name, active: false);
		go.AddComponent<EffectDestroy>();
		Make(name + "Anim", go).AddComponent<Animator>();
		return go;
	}

	static GameObject Tile(GameObject parent, float x, bool active)
	{
		GameObject go = Make("BackgroundTile", parent, x, 0.6f, active: active);
		go.AddComponent<SpriteRenderer>();
		HorizontalScroll scroll = go.AddComponent<HorizontalScroll>();
		scroll.RollSpeed = 0.2f;
		scroll.EndX = 0;
		scroll.CreateX = -1.44f;
		scroll.DestroyX = 1.44f;
		return go;
	}

	static WizardAnimation Animation(int start, float castX)
	{
		WizardAnimation anim = new WizardAnimation { StartIndex = start, EndIndex = start + 5, FrameRate = 12 };
		anim.BodyAnimPos = Enumerable.Range(0, 6).Select(i => new Vector3(castX * i, 0, 0)).ToArray();
		anim.HeadAnimPos = Enumerable.Range(0, 6).Select(i => new Vector3(castX * i, 40, 0)).ToArray();
		return anim;
	}

	/// <summary>Another enemy prefab with the same effects as the first.</summary>
	static GameObject Enemy(string name, EnemyControl like)
	{
		EnemyControl enemy = Enemy(name, like.balloonprefab, like.EnemyParticle, like.MoneyPrefab, like.columnprefab, like.fireprefab, like.exploedprefab);
		return enemy.gameObject;
	}

	static EnemyControl Enemy(string name, GameObject balloon, GameObject particle, GameObject coin, GameObject column = null, GameObject landFire = null, GameObject explosion = null)
	{
		GameObject go = Sprite(name, 1);
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		EnemyControl enemy = go.AddComponent<EnemyControl>();
		enemy.DownSpeed = 0.15f;
		enemy.LandPosY = -0.75f;
		enemy.columnprefab = column ?? Effect("Column");
		enemy.columnY = -0.4f;
		enemy.fireprefab = landFire ?? Effect("LandFire");
		enemy.fireY = -0.8f;
		enemy.cfsizeX = 1;
		enemy.exploedprefab = explosion ?? Effect("Explosion");
		enemy.balloonprefab = balloon;
		enemy.Headpos = Make("Headpos", go, 0, 0.05f);
		enemy.BalloonStartPos = new[] { new Vector3(-0.1f, 0.2f, 0), new Vector3(-0.1f, 0.3f, 0) };
		enemy.EnemyParticle = particle;
		enemy.MoneyPrefab = coin;
		return enemy;
	}
}
