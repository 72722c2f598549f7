/*
 * Unit-level checks of the rules and error paths behind the game features: hand ranking with the
 * joker, bet cycling against the bank, battle outcomes, credit limits, daily refunds, rejected
 * catalogue and parameter replies, the small XML parser, hostess event handling, language lookup,
 * the ad switch-off and the MD5 signature. Private methods and fields are reached through
 * World.Call and World.Field, and hands are set up with World.HoldHand, which writes all five
 * cards as held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Theory]
	[InlineData("2h 5s 9d Jc 3h", CardsManager.HAND.none, 0)]
	[InlineData("X 2h 5s 9d Jc", CardsManager.HAND.none, 1)]
	[InlineData("Qh Qs 3c 7d 9s", CardsManager.HAND.none, 0)]
	[InlineData("Ah As 3c 7d 9s", CardsManager.HAND.kingsOrBetter, 2)]
	[InlineData("Kh X 3c 7d 9s", CardsManager.HAND.kingsOrBetter, 2)]
	[InlineData("2h 2s 3c 3d 9s", CardsManager.HAND.twoPairs, 4)]
	[InlineData("7h 7s 7c 3d 9s", CardsManager.HAND.threeOfAKind, 3)]
	[InlineData("2h 2s 3c X 9s", CardsManager.HAND.threeOfAKind, 3)]
	[InlineData("5h 6s 7c 8d 9s", CardsManager.HAND.straight, 5)]
	[InlineData("Ah 2s 3c 4d 5s", CardsManager.HAND.straight, 5)]
	[InlineData("Th Js Qc Kd As", CardsManager.HAND.straight, 5)]
	[InlineData("Ah 2s 3c X 5s", CardsManager.HAND.straight, 5)]
	[InlineData("2h 5h 9h Jh Kh", CardsManager.HAND.flush, 5)]
	[InlineData("2h 5h 9h X Kh", CardsManager.HAND.flush, 5)]
	[InlineData("7h 7s 7c 3d 3s", CardsManager.HAND.fullHouse, 5)]
	[InlineData("7h 7s X 3d 3s", CardsManager.HAND.fullHouse, 5)]
	[InlineData("7h 7s 7c 7d 9s", CardsManager.HAND.fourOfAKind, 4)]
	[InlineData("7h 7s 7c X 9s", CardsManager.HAND.fourOfAKind, 4)]
	[InlineData("5h 6h 7h 8h 9h", CardsManager.HAND.straightFlush, 5)]
	[InlineData("Th Jh Qh X Ah", CardsManager.HAND.jokerRoyalFlush, 5)]
	[InlineData("X 3s 3h 3d 3c", CardsManager.HAND.fiveOfAKind, 5)]
	[InlineData("Th Jh Qh Kh Ah", CardsManager.HAND.naturalRoyalFlush, 5)]
	public void Joker_poker_ranks_and_the_cards_held_for_them(string hand, CardsManager.HAND expected, int held)
	{
		using World w = new World(server: false).StartGame();
		World.HoldHand(hand);
		// AnalyzeDeal returns the held cards through an out parameter, which reflection writes
		// back into args[0].
		object[] args = { null };
		Assert.Equal(expected, World.Call(CardsManager.manager, "AnalyzeDeal", args));
		Assert.Equal(held, ((List<Card>)args[0]).Count);
		// For a pair of aces, the two held cards must be the aces.
		if (hand == "Ah As 3c 7d 9s") Assert.All((List<Card>)args[0], c => Assert.Equal(Card.CARDVALUE.As, c.logCard.value));
	}

	[Fact]
	public void Bet_cycles_within_what_the_bank_covers_and_falls_back_to_it()
	{
		using World w = new World(server: false).StartGame();
		// With 30 credits the bet steps 2, 5, 10, 25, and the step after 25 would exceed the bank,
		// so it wraps to 1.
		CreditsManager.manager.credits = 30;
		List<string> bets = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			w.Tap("BetValueButton");
			bets.Add(CardsManager.manager.sprTxtBetValue.Text);
		}
		Assert.Equal(new[] { "2", "5", "10", "25", "1" }, bets);
		PlayerPrefs.SetInt("BETVALUE", 5);
		// The stored BETVALUE 5 is not kept at a bank of 30; the bet shown falls back to 25.
		CardsManager.manager.SetBetValueAccordingToCredits();
		Assert.Equal("25", CardsManager.manager.sprTxtBetValue.Text);
		CreditsManager.manager.credits = 20000;
		PlayerPrefs.SetInt("BETVALUE", 9);
		// With a bank of 20000 and BETVALUE 9 stored, one tap shows 10K and the next wraps to 1.
		w.Tap("BetValueButton");
		Assert.Equal("10K", CardsManager.manager.sprTxtBetValue.Text);
		w.Tap("BetValueButton");
		Assert.Equal("1", CardsManager.manager.sprTxtBetValue.Text);
	}

	[Theory]
	[InlineData(Card.CARDVALUE.sept, "Equal, play again")]
	[InlineData(Card.CARDVALUE.six, "Too bad!")]
	public void Battle_deals_again_on_an_equal_card_and_loses_the_gain_on_a_lower_one(Card.CARDVALUE picked, string message)
	{
		using World w = new World(server: false).StartGame();
		int credits = CreditsManager.manager.credits;
		Card[] battle = w.DoubleAFlush();
		int objects = GameObject.Find("BattlePopup").transform.childCount;
		battle[0].logCard.value = picked;
		battle[4].logCard.value = Card.CARDVALUE.sept;
		w.Tap("Card", 1);
		w.Run(0.5f);
		Assert.Contains("\"" + message + "\"", w.Screen);
		w.Run(1.5f);
		if (picked == Card.CARDVALUE.sept)
		{
			// On a tie the battle deals again: four new backs, the gain still 7, and the same
			// child count, so no objects pile up.
			Assert.Equal(new[] { "back", "back", "back", "back" }, GameObject.Find("BattlePopup").GetComponentsInChildren<Card>().Take(4).Select(Host.CardFace));
			Assert.Equal(7, GameObject.Find("BattlePopup").GetComponent<BattleManager>().initGain);
			Assert.Equal(objects, GameObject.Find("BattlePopup").transform.childCount);
		}
		else
		{
			// On a loss the battle popup closes and the game offers Play again.
			Assert.Null(GameObject.Find("BattlePopup"));
			Assert.Contains("\"Play again\"", w.Screen);
		}
		// In both cases the gain is never paid, so only the bet of 1 is gone.
		Assert.Equal(credits - 1, CreditsManager.manager.credits);
	}

	[Fact]
	public void Credits_never_go_below_zero_and_only_a_better_stack_is_reported()
	{
		using World w = new World(server: false).Start();
		CreditsManager.manager.credits = 1500;
		int reports = Engine.Shown.Count(s => s.StartsWith("leaderboard"));
		// A negative value stores 0 in the bank.
		CreditsManager.manager.credits = -5;
		Assert.Equal(0, CreditsManager.manager.credits);
		// 999 is below the best of 1500, so the number of leaderboard reports stays the same.
		CreditsManager.manager.credits = 999;
		Assert.Equal(reports, Engine.Shown.Count(s => s.StartsWith("leaderboard")));
	}

	[Fact]
	public void Daily_refund_comes_once_per_utc_day_and_otherwise_shows_the_chip_options()
	{
		using World w = new World(server: false).Start();
		CreditsManager.manager.credits = 0;
		// The first empty bank of the UTC day gets 500; a second one on the same day gets nothing
		// and shows the chip options alert.
		CreditsManager.manager.ManageDailyRefund();
		Assert.Equal(500, CreditsManager.manager.credits);
		CreditsManager.manager.credits = 0;
		CreditsManager.manager.ManageDailyRefund();
		Assert.Equal(0, CreditsManager.manager.credits);
		Assert.StartsWith("alert: Need more chips?", Engine.Shown.Last());
		// Setting the last refund date to yesterday in UTC, written as yyyy-MM-dd, makes the next
		// call pay again.
		PlayerPrefs.SetString("LATEST_DAILY_REFUND", DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd"));
		CreditsManager.manager.ManageDailyRefund();
		Assert.Equal(500, CreditsManager.manager.credits);
	}

	[Fact]
	public void Catalogue_with_lists_of_unequal_length_or_a_reply_without_the_root_tag_is_not_taken()
	{
		using World w = new World();
		// A reply whose root tag is not GARLEZO is ignored, so no catalogue lists are saved.
		World.Reply("/catalog.xml", "<CATALOG><GAME FriendlyName=\"x\" UrlPicture=\"x.png\" UrlMarket=\"m\" Description=\"d\"/></CATALOG>");
		w.Start();
		w.RunUntil(() => World.Requested("/catalog.xml"));
		w.Run(0.5f);
		Assert.False(PlayerPrefs.HasKey("CATALOG_NAMES"));
		// A GARLEZO root with no games is accepted but gives nothing to display.
		World.Call(CatalogManager.manager, "FeedCatalog", "<GARLEZO></GARLEZO>");
		Assert.False(CatalogManager.manager.canDisplayCatalog);
		PlayerPrefs.SetString("CATALOG_NAMES", "a|b");
		PlayerPrefs.SetString("CATALOG_URLSPIX", "a.png|b.png");
		PlayerPrefs.SetString("CATALOG_URLSMARKET", "ma|mb");
		// A pipe inside a description splits it into three parts against two for the other lists,
		// and the catalogue is refused.
		PlayerPrefs.SetString("CATALOG_DESCRIPTIONS", "da|db with a | pipe");
		CatalogManager.manager.BuildCatalog();
		Assert.False(CatalogManager.manager.canDisplayCatalog);
		PlayerPrefs.SetString("CATALOG_DESCRIPTIONS", "da|db");
		CatalogManager.manager.BuildCatalog();
		Assert.Equal(new[] { "a", "b" }, CatalogManager.manager.catalog.Select(c => c.name));
	}

	[Fact]
	public void Tiny_xml_parser_reads_the_header_self_closing_tags_attributes_and_text()
	{
		TinyXmlParser.XmlDocument document = new TinyXmlParser.XmlDocument();
		// The parser has to skip the XML header, read self-closing tags, attribute values with
		// spaces and text content, and handle 1000 sibling nodes.
		document.LoadXml("<?xml version=\"1.0\"?>\n<ROOT><EMPTY/><ITEM id=\"7\" name=\"seven up\"/><NOTE lang=\"en\">hello</NOTE></ROOT>");
		TinyXmlParser.XmlNode root = document.FirstChild;
		Assert.Equal("ROOT", root.Name);
		Assert.Equal(new[] { "EMPTY", "ITEM", "NOTE" }, root.ChildNodes.Select(n => n.Name));
		Assert.Equal("seven up", root["ITEM"].Attributes["name"]);
		Assert.Equal("7", root["ITEM"].Attributes["id"]);
		Assert.Equal("hello", root["NOTE"].Text);
		Assert.Equal("en", root["NOTE"].Attributes["lang"]);
		document.LoadXml("<LIST>" + string.Concat(Enumerable.Repeat("<I/>", 1000)) + "</LIST>");
		Assert.Equal(1000, document["LIST"].ChildNodes.Count);
	}

	[Fact]
	public void Parameters_reply_without_the_root_tag_changes_nothing()
	{
		using World w = new World();
		// With a PARAMS root, nothing in the reply is applied: credits stay at 1000, the prize
		// stays 5000 and no alert appears.
		World.Reply("/parameters.xml", "<PARAMS><ALERT_TITLE>Hello</ALERT_TITLE><ALERT_MSG>News</ALERT_MSG><CREDITS>40</CREDITS><GAIN7777>1</GAIN7777></PARAMS>");
		w.Start();
		w.RunUntil(() => World.Requested("/parameters.xml"));
		w.Run(0.5f);
		Assert.Equal(1000, CreditsManager.manager.credits);
		Assert.Equal(5000, GameParameters.manager.gain7777);
		Assert.DoesNotContain(Engine.Shown, s => s.Contains("Hello"));
	}

	[Fact]
	public void Hostess_picks_responses_by_weight_drops_stale_events_and_plays_wait_when_idle_too_long()
	{
		using World w = new World(server: false).StartGame();
		HostessManager.EventResponse response = HostessManager.manager.listEventResponses[0];
		// With a fixed seed, the first media response comes up between 750 and 850 times in 1000
		// reads of randomResponse.
		UnityEngine.Random.InitState(1);
		int high = Enumerable.Range(0, 1000).Count(i => response.randomResponse == response.mediaResponses[0]);
		Assert.InRange(high, 750, 850);
		w.Run(4);
		// An event stamped one second in the past is dropped and plays no deal animation.
		HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.DEAL, Time.time - 1);
		w.Run(0.2f);
		Assert.DoesNotMatch("animations: deal_", w.Screen);
		// Left idle for maxWaitingTime, the hostess plays a wait animation.
		w.Run(HostessManager.manager.maxWaitingTime);
		Assert.Matches("animations: wait_[ab]", w.Screen);
	}

	[Fact]
	public void Unknown_language_key_gives_an_empty_string()
	{
		using World w = new World(server: false).Start();
		// A missing key returns an empty string rather than throwing.
		Assert.Equal("", LANG.TEXT("NO_SUCH_KEY"));
		Assert.Equal("Current stack", LANG.TEXT("CURRENT_STACK"));
	}

	[Fact]
	public void No_ads_after_a_purchase()
	{
		using World w = new World(server: false).Start();
		int done = 0;
		// With ads switched off, Play shows no ad loading screen, and a direct ad request reports
		// done at once, before any frame runs.
		AdManager.manager.NoMorePubs();
		PlayerPrefs.SetInt(Menu.TUTORIAL_ALREADY_DISPLAYED, 1);
		w.Tap("PlayButton");
		w.RunUntil(() => GameManager.manager);
		w.Run(0.5f);
		Assert.True(LoadingScreen.manager == null);
		AdManager.manager.OnAdDisplayDone += () => done++;
		AdManager.manager.DisplayInterstitialAd(new GameObject("Ad").AddComponent<Ad>());
		Assert.True(done > 0);
	}

	[Fact]
	public void Md5_signature_of_a_known_input()
	{
		using World w = new World(server: false).Start();
		// getMd5Hash of a key and a value gives lowercase hex digits, compared here with a fixed
		// digest.
		Assert.Equal("788653b29e72ad1774ae7849658edf6d", GameParameters.manager.getMd5Hash("key", "device"));
	}
}
