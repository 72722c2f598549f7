/*
 * End-to-end tests that drive the whole game through World: each test builds a fresh world,
 * optionally queues server replies, launches the game, taps named objects, runs frames and then
 * checks the text from w.Screen, the alerts in Engine.Shown, the requests the local server saw,
 * and manager fields. Taps and RunUntil waits have to come in the order a player would meet the
 * screens, because each step relies on the scene the previous one loaded. The using on every World
 * makes disposal fail the test if the engine recorded any exception during the run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game, run from the host's scenes by taps and frames.</summary>
public class JobTests
{
	/// <summary>
	/// Objects that must exist exactly once after the splash level is loaded a second time, so that
	/// a relaunch brings back no duplicates.
	/// </summary>
	static readonly string[] PersistentManagers = { "CreditsManager", "GameParameters", "FontManager", "LANG", "SoundsManager", "StoreKitCustomManager", "CatalogManager", "InAppPurchaseTracking", "AdManager", "SlidingValues", "GarlezoManager", "SocialNetManager" };

	[Fact]
	public void Launch_brings_up_the_persistent_managers_once_and_opens_the_menu()
	{
		using World w = new World().Start();
		Assert.NotNull(Menu.manager);
		// Loading the splash scene again after the first launch runs the persistent-manager setup
		// twice, which the single-instance checks below then catch.
		Application.LoadLevel(Scenes.SplashLevel);
		w.RunUntil(() => Application.loadedLevel == Scenes.MenuLevel && Menu.manager);
		w.Run(0.2f);
		foreach (string name in PersistentManagers)
			Assert.Single(Engine.SceneObjects(), g => g.name == name);
	}

	[Fact]
	public void Game_parameters_show_the_alert_add_credits_and_set_the_7777_prize_and_daily_credits()
	{
		using World w = new World();
		// The server answers the parameters request with this XML: an alert, an in-game text, a
		// 7777 prize, a daily credit amount and 40 extra credits.
		World.Reply("/parameters.xml", "<GARLEZO><ALERT_TITLE>Hello</ALERT_TITLE><ALERT_MSG>News</ALERT_MSG><INGAME_MSG>Weekend</INGAME_MSG><GAIN7777>7777</GAIN7777><DAILY_CREDITS>250</DAILY_CREDITS><CREDITS>40</CREDITS></GARLEZO>");
		w.Start();
		// Parameters arrive asynchronously, so the test waits until the prize read from the reply
		// has been applied.
		w.RunUntil(() => GameParameters.manager.gain7777 == 7777);
		Assert.Contains("alert: Hello | News [OK]", Engine.Shown);
		// 1000 starting credits plus the 40 from the reply gives 1040.
		Assert.Equal(1040, CreditsManager.manager.credits);
		Assert.Equal("Weekend", GameParameters.manager.textToDisplayInGame);
		string signature = GameParameters.manager.getMd5Hash("local-signing-key", SystemInfo.deviceUniqueIdentifier);
		// Requested matches by prefix, so this checks the query fields up to and including the MD5
		// signature of the device id, computed the same way the game does it.
		Assert.True(World.Requested("/parameters.xml?pf=ANDROID&game=videopoker&v=1.0&pf2=ANDROID&game2=videopoker&v2=1.0&lang=EN&udid=" + SystemInfo.deviceUniqueIdentifier + "&sig=" + signature));
		Application.LoadLevel(Scenes.MenuLevel);
		w.Run(0.2f);
		// The menu's mini-game text now carries the prize from the server reply instead of the
		// default 5000.
		Assert.Contains("Freeze the counter on 7777 and win 7777 chips!", w.Screen);
		CreditsManager.manager.credits = 0;
		CreditsManager.manager.ManageDailyRefund();
		// With an empty bank the refund pays the 250 from DAILY_CREDITS rather than the default
		// 500.
		Assert.Equal(250, CreditsManager.manager.credits);
	}

	[Fact]
	public void Menu_dims_play_without_credits_and_more_games_without_catalogue_and_quits_on_escape()
	{
		using World w = new World(server: false).Start();
		// The back button on the menu closes whatever popup is covering it, so the buttons checked
		// below can be seen.
		w.Tap("BackButton");
		Assert.Contains("PlayButton \"Play\" |", w.Screen);
		Assert.Contains("MoreGamesButton \"More Games\" (dimmed)", w.Screen);
		Assert.Contains("Freeze the counter on 7777 and win 5000 chips!", w.Screen);
		CreditsManager.manager.credits = 0;
		// With zero credits, Play must not leave the menu; the button turns dimmed and the level
		// stays the menu.
		w.Tap("PlayButton");
		w.Run(0.5f);
		Assert.Contains("PlayButton \"Play\" (dimmed)", w.Screen);
		Assert.Equal(Scenes.MenuLevel, Application.loadedLevel);
		// Escape on the menu asks the engine to quit, which the test sees through
		// Engine.QuitRequested.
		Engine.PressKey(KeyCode.Escape);
		w.Run(0.1f);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void Play_shows_the_tutorial_screen_first_then_a_please_wait_text_and_opens_the_game()
	{
		using World w = new World().Start();
		// PlayerPrefs were cleared by World, so the tutorial has not been marked as shown and the
		// first Play opens the tutorial screen.
		PlayerPrefs.SetInt(AdManager.NO_MORE_PUBS, 1);
		w.Tap("PlayButton");
		w.RunUntil(() => GameManager.manager);
		w.Run(0.5f);
		Assert.Contains("SkipButton \"Skip\" | BuyButton \"Buy chips\"", w.Screen);
		w.Tap("SkipButton");
		w.Run(0.1f);
		// Either of the two start-game animations can be played.
		Assert.Matches("animations: start_game_[ab]", w.Screen);
		Application.LoadLevel(Scenes.MenuLevel);
		w.Run(0.3f);
		// The second Play from the menu skips the tutorial and shows the please-wait text straight
		// away.
		w.Tap("PlayButton");
		Assert.Contains("Opening the game / Please wait...", w.Screen);
		w.RunUntil(() => Application.loadedLevel == Scenes.GameLevel);
	}

	[Fact]
	public void Poker_round_debits_the_bet_turns_the_cards_toggles_hold_and_pays_on_collect()
	{
		using World w = new World().StartGame();
		int credits = CreditsManager.manager.credits;
		// The first deal takes the bet of 1 from the bank and turns every card face up.
		w.Tap("DealButton");
		w.Run(0.5f);
		Assert.Equal(credits - 1, CreditsManager.manager.credits);
		Assert.DoesNotContain(CardsManager.manager.listDrawnCards, c => Host.CardFace(c) == "back");
		Card first = CardsManager.manager.listDrawnCards[0];
		Card.STATE before = first.logCard.state;
		// Tapping the first card flips its hold state, and the hold marker's active flag must
		// match the new state.
		w.Tap("Card", 1);
		Assert.NotEqual(before, first.logCard.state);
		Assert.Equal(first.logCard.state == Card.STATE.hold, first.holdGO.activeSelf);
		// The hand is replaced with a held heart flush, so the second deal keeps all five cards
		// and the flush is scored.
		World.HoldHand("2h 5h 9h Jh Kh");
		w.Tap("DealButton");
		w.Run(1);
		// A flush pays 7 at bet 1, and doubling would offer 2 × 7 = 14.
		Assert.Contains("\"Double to win 14\"", w.Screen);
		w.Tap("CollectButton");
		// Collect pays the 7 on top of the bank left after the bet: credits − 1 + 7.
		Assert.Equal(credits - 1 + 7, CreditsManager.manager.credits);
		Assert.Contains("\"+7\"", w.Screen);
		Assert.Contains("Congratulations, you won 7 chips!", w.Screen);
		w.Run(1.5f);
		// The floating +7 text lasts less than 1.5 seconds.
		Assert.DoesNotContain("\"+7\"", w.Screen);
		w.Tap("BankButton");
		Assert.Contains("Chips1 \"1000 chips\"", w.Screen);
	}

	[Fact]
	public void Pay_table_shows_each_payout_for_the_bet_slides_in_and_highlights_the_hand()
	{
		using World w = new World().StartGame();
		// The pay table slides in over the first seconds of the game.
		w.Run(3);
		// Expected x is 5 × 1.5 − 3 = 4.5, compared to one decimal place.
		Assert.Equal(5 * 1.5f - 3, HandsPanelManager.manager.transform.position.x, 1);
		Assert.Contains("\"Natural royal flush\" | \"1K\" | \"Five of a kind\" | \"200\"", w.Screen);
		// The vector lines of the table are parented to the panel, so they move with it as it
		// slides.
		Assert.Equal(HandsPanelManager.manager.transform, GameObject.Find("Vector tabLines").transform.parent);
		w.Tap("BetValueButton");
		// One tap raises the bet from 1 to 2, and every payout doubles: 1K becomes 2K and 200
		// becomes 400.
		Assert.Contains("\"Natural royal flush\" | \"2K\" | \"Five of a kind\" | \"400\"", w.Screen);
		w.Tap("DealButton");
		w.Run(0.5f);
		// Joker plus four threes makes five of a kind.
		World.HoldHand("X 3s 3h 3d 3c");
		w.Tap("DealButton");
		w.Run(1);
		HandsPanelManager.HANDINPANEL row = HandsPanelManager.manager.listHandsInPanel.Single(r => r.hand == CardsManager.HAND.fiveOfAKind);
		Assert.True(row.highlightedBackGO.activeSelf);
		// The highlight is shown but partly transparent, with alpha between 0 and 0.5.
		Assert.InRange(row.highlightedBackGO.renderer.material.color.a, 0, 0.5f);
	}

	[Fact]
	public void Double_or_nothing_doubles_the_gain_on_a_higher_card_and_pays_it_on_no_thanks()
	{
		using World w = new World().StartGame();
		int credits = CreditsManager.manager.credits;
		// DoubleAFlush wins a flush worth 7 at bet 1 and opens the battle; the first four cards
		// must still be face down.
		Card[] battle = w.DoubleAFlush();
		Assert.Equal(new[] { "back", "back", "back", "back" }, battle.Take(4).Select(Host.CardFace));
		// The first face-down card becomes a queen and the face-up card, last in the array, a
		// seven, so tapping the first card picks a higher card.
		battle[0].logCard.value = Card.CARDVALUE.dame;
		battle[4].logCard.value = Card.CARDVALUE.sept;
		w.Tap("Card", 1);
		w.Run(2);
		// Winning the battle doubles the 14 at stake, so the next double would offer 28.
		Assert.Contains("\"Double to win 28\"", w.Screen);
		w.Tap("NoThanksButton");
		// No thanks pays the 14 already won: credits − 1 + 14.
		Assert.Equal(credits - 1 + 14, CreditsManager.manager.credits);
		Assert.Contains("Congratulations, you won 14 chips!", w.Screen);
	}

	[Fact]
	public void Hostess_plays_the_voice_body_and_morph_of_a_game_event()
	{
		using World w = new World().StartGame();
		w.Run(4);
		// The event is stamped with the current time; RuleTests shows that an event stamped a
		// second earlier is dropped.
		HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_WIN, Time.time);
		w.Run(0.5f);
		// Each of the three media checks accepts either the a or the b variant of the chosen
		// response.
		Assert.Matches("animations: hand2_win_[ab]", w.Screen);
		Assert.Matches("sounds: .*voice_hand2_win_[ab]", w.Screen);
		Assert.Matches("morphs: (morph_)?hand2_win_[ab]", w.Screen);
		w.Run(2);
		// Two seconds later the hostess is back to an idle animation.
		Assert.Matches("animations: idle_", w.Screen);
	}

	[Fact]
	public void In_game_menu_hides_the_game_continues_and_returns_to_the_menu()
	{
		using World w = new World().StartGame();
		w.Tap("BackButton");
		// The in-game menu hides the cards and brings them back on Continue.
		Assert.DoesNotContain("cards:", w.Screen);
		Assert.Contains("ContinueButton \"Continue\"", w.Screen);
		w.Tap("ContinueButton");
		Assert.Contains("cards:", w.Screen);
		w.Tap("BackButton");
		w.Tap("MenuButton");
		Assert.Contains("Opening the menu / Please wait...", w.Screen);
		w.RunUntil(() => Application.loadedLevel == Scenes.MenuLevel);
	}

	[Fact]
	public void Sound_and_voice_options_stick_across_a_restart_and_music_follows_sound()
	{
		using World w = new World().Start();
		w.Tap("OptionsButton");
		w.Tap("SoundButton");
		w.Tap("VoiceButton");
		Assert.Contains("SoundButton \"Sound: OFF\" | VoiceButton \"Voice: OFF\"", w.Screen);
		// Restart rebuilds the scenes but keeps PlayerPrefs, so both OFF settings must come back.
		w.Restart().Tap("OptionsButton");
		Assert.Contains("SoundButton \"Sound: OFF\" | VoiceButton \"Voice: OFF\"", w.Screen);
		w.Tap("BackButton");
		w.Tap("PlayButton");
		w.RunUntil(() => GameManager.manager);
		w.Run(0.2f);
		// With sound off, no music is playing in the game scene.
		Assert.DoesNotContain("music", w.Screen);
		w.Tap("BackButton");
		// Turning sound back on from the in-game menu starts the music.
		w.Tap("SoundButton");
		Assert.Contains("sounds: music", w.Screen);
	}

	[Fact]
	public void Instructions_popup_opens_from_the_menu_and_closes_with_its_button()
	{
		using World w = new World().Start();
		w.Tap("InstructionsButton");
		Assert.Contains("\"Bet, deal, hold", w.Screen);
		w.Tap("OkButton");
		Assert.DoesNotContain("Bet, deal, hold", w.Screen);
	}

	[Fact]
	public void More_games_caches_the_pictures_and_lists_the_saved_catalogue_with_them_offline()
	{
		using World w = new World();
		string games = "";
		foreach (string name in new[] { "cards", "dice", "wheel" })
		{
			// The wheel's picture address has no extension.
			string picture = "/" + name + (name == "wheel" ? "" : ".png");
			lock (World.Replies) World.Replies[picture] = new Texture2D(3, 2).EncodeToPNG();
			games += "<GAME FriendlyName=\"" + name + "\" UrlPicture=\"$BASE" + picture + "\" UrlMarket=\"market://" + name + "\" Description=\"Play " + name + "\"/>";
		}
		World.Reply("/catalog.xml", "<GARLEZO>" + games + "</GARLEZO>");
		World.Reply("/garlezo.xml", "<GARLEZO><ACTIVE>1</ACTIVE><URL>https://garlezo.example/</URL></GARLEZO>");
		w.Start();
		// Each picture is cached as name.png in the data folder, the wheel too although its
		// address had no extension; the wait also covers the Garlezo reply.
		w.RunUntil(() => new[] { "cards", "dice", "wheel" }.All(n => File.Exists(Path.Combine(w.dataDir, n + ".png"))) && GarlezoManager.manager.activateGarlezo);
		w.Tap("BackButton");
		w.Tap("CatalogButton");
		Assert.Contains("catalogue popup: cards | dice | wheel, Garlezo link https://garlezo.example/", w.Screen);
		// Port 9 is used as an address where no server answers, so the restart runs offline and
		// the catalogue must come from PlayerPrefs and the cached files.
		Scenes.ServerUrl = "http://127.0.0.1:9";
		w.Restart();
		// A width of 3 on every texture shows the pictures were read back from the cached PNGs.
		w.RunUntil(() => CatalogManager.manager.canDisplayCatalog && CatalogManager.manager.catalog.All(c => c.texture.width == 3));
		w.Tap("MoreGamesButton");
		// More Games shows two items per page; the right arrow moves one item along.
		Assert.Contains("MoreGamesItem \"Play cards\" | MoreGamesItem \"Play dice\"", w.Screen);
		Assert.Contains("pictures: 3x2 | 3x2", w.Screen);
		w.Tap("RightArrow");
		Assert.Contains("MoreGamesItem \"Play dice\" | MoreGamesItem \"Play wheel\"", w.Screen);
		// The second visible item is now the wheel, and tapping it opens its market link.
		w.Tap("MoreGamesItem", 2);
		Assert.Equal("market://wheel", Engine.OpenedUrls.Last());
	}

	[Fact]
	public void Chip_shop_buys_nothing_unpaid_and_credits_a_paid_purchase_everywhere()
	{
		using World w = new World().Start();
		int credits = CreditsManager.manager.credits;
		// Without PayNextPurchaseForTest the purchase is left unpaid: the progress text goes away
		// and the bank is unchanged.
		w.Tap("Chips2");
		Assert.Contains("Purchase in progress...", w.Screen);
		w.Run(1.5f);
		Assert.Equal(credits, CreditsManager.manager.credits);
		Assert.DoesNotContain("Purchase in progress...", w.Screen);
		// Only the next purchase is marked as paid, here the 1000-chip pack.
		BillingService.PayNextPurchaseForTest();
		w.Tap("Chips1");
		w.Run(1.5f);
		Assert.Equal(credits + 1000, CreditsManager.manager.credits);
		Assert.Contains("Thank you! 1000 chips have been added to your stack.", w.Screen);
		// Splitting on the stack text and subtracting one counts its occurrences: the new total is
		// shown in two places.
		Assert.Equal(2, w.Screen.Split("Current stack / " + (credits + 1000) + " chips").Length - 1);
		// A paid purchase also turns ads off.
		Assert.True(AdManager.noMorePubs);
		// The purchase is reported to the tracking endpoint with action=buy.
		w.RunUntil(() => World.Requested("/track?action=buy&"));
		w.Tap("BackButton");
		w.Tap("StackButton");
		w.Tap("BackButton");
		// Only one "Need more chips?" alert may have been shown during the whole test.
		Assert.Single(Engine.Shown, s => s.StartsWith("alert: Need more chips?"));
	}

	[Fact]
	public void Mini_game_7777_pays_four_sevens_and_resets_after_a_loss()
	{
		using World w = new World().Start();
		MiniGame777 game = GameObject.Find("MiniGame7777").GetComponent<MiniGame777>();
		int credits = CreditsManager.manager.credits;
		// Private fields are set by reflection: every counter shows 7 and its timer is reset, so
		// four taps freeze 7777.
		for (int i = 0; i < 4; i++) { World.Field<int[]>(game, "counters")[i] = 7; World.Field<float[]>(game, "timers")[i] = 0; }
		for (int i = 0; i < 4; i++) Host.Tap("MiniGameButton");
		w.Run(1.2f);
		// Four sevens pay the default prize of 5000.
		Assert.Equal(credits + 5000, CreditsManager.manager.credits);
		w.RunUntil(() => World.Requested("/track?action=win&"));
		// Counters set to 1 make a losing line; currentCounter reaches 4 after the taps and is
		// reset to 0 after the result, with no credits added.
		for (int i = 0; i < 4; i++) { World.Field<int[]>(game, "counters")[i] = 1; World.Field<float[]>(game, "timers")[i] = 0; }
		for (int i = 0; i < 4; i++) Host.Tap("MiniGameButton");
		w.Run(1);
		Assert.Equal(4, World.Field<int>(game, "currentCounter"));
		w.Run(1.2f);
		Assert.Equal(0, World.Field<int>(game, "currentCounter"));
		Assert.Equal(credits + 5000, CreditsManager.manager.credits);
	}

	[Fact]
	public void Ads_show_on_the_ad_loading_screen_through_the_cascade_read_from_the_ad_server()
	{
		using World w = new World();
		// The local server keys ad replies by path plus the Action parameter, so "/ads/" with
		// Action=ADNETWORKS is looked up as "/ads/ADNETWORKS".
		World.Reply("/ads/ADNETWORKS", "<Adnetworks><Adnetwork>TORSALIX</Adnetwork></Adnetworks>");
		// The PUB reply is the address of a 4×3 image, with $BASE replaced by the server address.
		World.Reply("/ads/PUB", "$BASE/ads/ad.png");
		lock (World.Replies) World.Replies["/ads/ad.png"] = new Texture2D(4, 3).EncodeToPNG();
		w.Start();
		int successes = 0, done = 0;
		AdManager.manager.OnAdDisplaySuccess += () => successes++;
		AdManager.manager.OnAdDisplayDone += () => done++;
		// Marking the tutorial as shown sends Play through the ad loading screen.
		PlayerPrefs.SetInt(Menu.TUTORIAL_ALREADY_DISPLAYED, 1);
		w.Tap("PlayButton");
		w.RunUntil(() => done == 1);
		Assert.Equal(1, successes);
		Assert.Equal(new[] { AdManager.AdProviderType.TORSALIX }, AdManager.manager.adProviderCascade);
		Assert.False(AdManager.manager.isDefaultAdProvider);
		Assert.True(World.Requested("/ads/?Action=ADNETWORKS&Sid=videopoker"));
		Assert.True(World.Requested("/ads/?Action=PUB&Sid=videopoker"));
		Assert.Contains("ad: " + Scenes.ServerUrl + "/ads/ad.png (4x3)", Engine.Shown);
		// The ad request came from the Ad component on the loading screen.
		Assert.Equal(LoadingScreen.manager.GetComponentInChildren<Ad>(), AdManager.manager.lastAdRequestFrom);
		// When the cascade's network fails, the next interstitial goes to the default provider.
		lock (World.Replies) World.Replies.Remove("/ads/PUB");
		int failures = 0;
		AdManager.manager.OnAdDisplayFail += () => failures++;
		// The PUB reply was removed, so the server answers 404 and the ad fails.
		AdManager.manager.DisplayInterstitialAd(AdManager.manager.lastAdRequestFrom);
		w.RunUntil(() => failures == 1);
		Assert.True(AdManager.manager.isDefaultAdProvider);
	}

	[Fact]
	public void Ads_with_no_server_fall_back_to_the_default_provider_whose_failure_marks_the_ad_system_failed()
	{
		using World w = new World(server: false).Start();
		int failures = 0;
		AdManager.manager.OnAdDisplayFail += () => failures++;
		PlayerPrefs.SetInt(Menu.TUTORIAL_ALREADY_DISPLAYED, 1);
		w.Tap("PlayButton");
		w.RunUntil(() => failures == 1);
		Assert.Empty(AdManager.manager.adProviderCascade);
		Assert.IsType<TorsalixAdProvider>(AdManager.manager.GetCurrentAdProvider());
		Assert.Contains(Engine.Shown, s => s.StartsWith("ad: request failed"));
		// After the failure the loading screen offers the chip shop through its Buy button.
		w.Tap("BuyButton");
		Assert.Contains("Chips1 \"1000 chips\"", w.Screen);
		// A second display request fails at once, before any frame is run, which brings the
		// failure count to 2.
		AdManager.manager.DisplayInterstitialAd(LoadingScreen.manager.GetComponentInChildren<Ad>());
		Assert.Equal(2, failures);
	}

	[Fact]
	public void Tracking_sends_each_bet_spent_signed_with_md5()
	{
		using World w = new World().StartGame();
		w.Tap("DealButton");
		string udid = SystemInfo.deviceUniqueIdentifier;
		// The bet is signed as the device id followed by "_bet_1", the item and amount of a
		// single-chip bet.
		string signature = InAppPurchaseTracking.manager.getMd5Hash("local-signing-key", udid + "_bet_1");
		w.RunUntil(() => World.Requested("/track?action=spend&pf=ANDROID&game=videopoker&v=1.0&pf2=ANDROID&game2=videopoker&v2=1.0&lang=EN&udid=" + udid + "&item=bet&c=1&sig=" + signature));
	}

	[Theory]
	[InlineData("<GARLEZO><ACTIVE>1</ACTIVE><URL>https://garlezo.example/</URL></GARLEZO>", true, false)]
	[InlineData("<GARLEZO><ACTIVE>0</ACTIVE><URL>https://garlezo.example/</URL></GARLEZO>", false, false)]
	[InlineData("<GARLEZO><ACTIVE>?</ACTIVE></GARLEZO>", false, true)]
	[InlineData(null, false, true)]
	public void Garlezo_activates_from_a_reply_with_1_and_shows_the_menu_button_on_an_error(string reply, bool active, bool menuButton)
	{
		using World w = new World();
		if (reply != null) World.Reply("/garlezo.xml", reply);
		w.Start();
		// The test waits until the Garlezo manager has no children left before reading its flags.
		w.RunUntil(() => GarlezoManager.manager.transform.childCount == 0);
		Assert.Equal(active, GarlezoManager.manager.activateGarlezo);
		Assert.Equal(active ? "https://garlezo.example/" : "", GarlezoManager.manager.urlGarlezoFromLogo);
		Assert.Equal(menuButton, GarlezoManager.manager.canDisplayMenuButton);
	}

	[Fact]
	public void Daily_refund_refills_an_empty_bank_after_a_lost_hand()
	{
		using World w = new World().StartGame();
		// With one credit the deal stakes the last chip, and the losing hand then empties the
		// bank.
		CreditsManager.manager.credits = 1;
		w.Tap("DealButton");
		w.Run(0.5f);
		World.HoldHand("2h 5s 9d Jc 3h");
		w.Tap("DealButton");
		w.Run(1);
		// An empty bank after the lost hand triggers the daily refund of 500.
		Assert.Equal(500, CreditsManager.manager.credits);
		Assert.Contains("alert: Daily refund | Your bank was empty: here are 500 free chips for today. [OK]", Engine.Shown);
		Assert.Contains("No winning hand, sorry...", w.Screen);
	}

	[Fact]
	public void Best_stack_is_stored_and_reported_to_the_leaderboard_when_beaten()
	{
		using World w = new World(server: false).Start();
		// The best stack is kept at 1500 even after the bank falls to 700, and it is the value
		// sent to the leaderboard.
		CreditsManager.manager.credits = 1500;
		CreditsManager.manager.credits = 700;
		Assert.Equal(1500, PlayerPrefs.GetInt("BEST_STACK"));
		Assert.Equal("leaderboard JokerPokerLB1: 1500", Engine.Shown.Last(s => s.StartsWith("leaderboard")));
	}

	[Fact]
	public void French_system_language_shows_french_texts_and_bet_graphics()
	{
		using World w = new World("fr_FR.UTF-8").StartGame();
		Assert.Equal(LANG.LANGUAGE.FR, LANG.manager.lang);
		Assert.Contains("\"Quinte flush royale naturelle\"", w.Screen);
		Assert.NotNull(GameObject.Find("BetGraphicsFR"));
		Application.LoadLevel(Scenes.MenuLevel);
		w.Run(0.3f);
		Assert.Contains("PlayButton \"Jouer\"", w.Screen);
		// The font name checked here is the one picked at the default 960-pixel width.
		Assert.Equal("medium960", FontManager.manager.mediumFont("main").name);
	}

	[Theory]
	[InlineData(1024, 768, "splash_tablet", -5f)]
	[InlineData(1136, 640, "splash_phone", -7f)]
	public void Layout_follows_the_screen_ratio(int width, int height, string splash, float hostessX)
	{
		using World w = new World();
		// The screen size has to be set before Host.Start, because the splash texture is picked
		// during the first frame.
		UnityEngine.Screen.width = width;
		UnityEngine.Screen.height = height;
		Host.Start();
		Engine.Frame();
		Assert.Equal(splash, Engine.GuiTextures.Single().name);
		w.StartGame();
		// The scale is the screen ratio over 1.5: 1024/768/1.5 ≈ 0.889 and 1136/640/1.5 ≈ 1.183.
		float ratio = (float)width / height / 1.5f;
		Assert.Equal(hostessX, GameObject.Find("Hostess").transform.localPosition.x, 1);
		Assert.Equal(ratio, GameObject.Find("Table").transform.localScale.x, 3);
		Assert.Equal(ratio, GameObject.Find("DealerBackground").transform.localScale.y, 3);
		// The back button sits at −6 times that ratio: about −5.33 on the tablet and −7.10 on the
		// phone.
		Assert.Equal(-6 * ratio, GameManager.manager.backButtonGO.transform.position.x, 2);
	}

	[Fact]
	public void Debug_tools_play_the_chosen_media_draw_normals_and_open_garlezo()
	{
		using World w = new World();
		World.Reply("/garlezo.xml", "<GARLEZO><ACTIVE>1</ACTIVE><URL>https://garlezo.example/</URL></GARLEZO>");
		w.Start();
		w.RunUntil(() => GarlezoManager.manager.activateGarlezo);
		Application.LoadLevel(Scenes.DebugLevel);
		w.Run(0.2f);
		// The debug scene draws exactly three GUI buttons, in this order.
		Assert.Equal(new[] { "hello", "win", "lose" }, Engine.GuiButtons);
		Engine.ClickGui("win");
		w.Run(0.2f);
		Assert.Contains("animations: anim_win", w.Screen);
		Assert.Contains("morphs: anim_win", w.Screen);
		w.Run(0.5f);
		// The voice starts later than the animation and the morph.
		Assert.Contains("sounds: voice_win", w.Screen);
		Assert.True(Debug.raysDrawn > 0);
		// A skinned mesh renderer sharing the cube's mesh tests ShowNormals on skinned meshes as
		// well.
		GameObject skinned = new GameObject("SkinnedNormals");
		skinned.AddComponent<SkinnedMeshRenderer>().sharedMesh = GameObject.Find("NormalsCube").GetComponent<MeshFilter>().sharedMesh;
		skinned.AddComponent<ShowNormals>();
		w.Run(0.1f);
		Transform ball = GameObject.Find("Ball").transform;
		// The ball camera sits 0.8 behind the ball along its forward axis and 2.2 back along world
		// z; only x is compared.
		Assert.Equal((ball.position - ball.forward * 0.8f - Vector3.forward * 2.2f).x, GameObject.Find("BallCamera").transform.position.x, 3);
		Assert.Contains("\"Game over\"", w.Screen);
		w.Tap("GarlezoButton");
		Assert.Equal("https://garlezo.example/", Engine.OpenedUrls.Last());
	}

	[Fact]
	public void Effects_act_where_they_are_placed()
	{
		using World w = new World(server: false).Start();
		// The sliding value at index 0 is 0 and the value at index 1 lies between 0.6 and 0.7.
		Assert.Equal(0, SlidingValues.manager.getSlideValue(0));
		Assert.InRange(SlidingValues.manager.getSlideValue(1), 0.6f, 0.7f);
		w.Tap("PlayButton");
		SpriteText loading = LoadingScreenTutorial.manager.sprTxtLoading;
		// Right after the tap the loading text is fading, so its alpha is strictly between 0.3 and
		// 0.99.
		Assert.InRange(loading.color.a, 0.3f, 0.99f);
		w.RunUntil(() => GameManager.manager);
		Engine.Frame();
		GameObject jeton = GameObject.Find("Jeton");
		Assert.Equal("chip_blue", jeton.renderer.sharedMaterial.name);
		Vector3 start = jeton.transform.position;
		for (int i = 0; i < 5; i++) Engine.Frame();
		// Five frames later the chip is closer to the point (−5, −4, −10) than it was at the
		// start.
		Assert.True((jeton.transform.position - new Vector3(-5, -4, -10)).magnitude < (start - new Vector3(-5, -4, -10)).magnitude);
		Assert.Equal("morph_welcome", GameObject.Find("Face").GetComponent<MegaMorphAnimator>().playing);
		Transform face = GameObject.Find("Face").transform, camera = GameObject.Find("CameraGUI").transform;
		// A dot product above 0.99 means the face is turned almost straight at the GUI camera.
		Assert.True(Vector3.Dot(face.forward, (camera.position - face.position).normalized) > 0.99f);
		Assert.Equal(Color.black, GameObject.Find("CardSlot").renderer.material.color);
		Vector3 welcomeScale = GameObject.Find("Welcome").transform.localScale;
		Vector3 dealScale = CardsManager.manager.buttonDeal.transform.localScale;
		w.Run(0.4f);
		// The welcome text grows, and the deal and bet buttons are pulsing away from their first
		// scale.
		Assert.True(GameObject.Find("Welcome").transform.localScale.x > welcomeScale.x);
		Assert.NotEqual(dealScale.x, CardsManager.manager.buttonDeal.transform.localScale.x);
		Assert.NotEqual(1f, CardsManager.manager.buttonBetValue.transform.localScale.x);
		w.Run(3);
		// After three more seconds the chip and the welcome text have destroyed themselves.
		Assert.Null(GameObject.Find("Jeton"));
		Assert.Null(GameObject.Find("Welcome"));
		GameObject adScreen = LoadingScreen.manager.gameObject;
		w.Tap("BackButton");
		w.Tap("MenuButton");
		w.RunUntil(() => Application.loadedLevel == Scenes.MenuLevel);
		w.Run(0.1f);
		// Unity's overloaded == reports a destroyed object as null even though the C# reference is
		// still set, which Assert.Null would not treat as null.
		Assert.True(adScreen == null);
	}
}
