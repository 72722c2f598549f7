// The host example's scene builders: they do the part of the Unity scenes and prefabs that are not
// here, placing each component of the game where its code says it belongs, wiring each button to
// its handler and setting the inspector values. Missing art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Level indices are the keys given to Engine.RegisterLevel; Host loads SplashLevel first and
	/// lets only DebugLevel be opened by command.
	/// </summary>
	public const int SplashLevel = 0, MenuLevel = 1, GameLevel = 2, DebugLevel = 3;

	// Settings: the server stand-in's base URL, the game's name on the server, the pay table.
	public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8765";
	const string GameName = "videopoker", GameVersion = "1.0", SigningKey = "local-signing-key";
	/// <summary>
	/// The seven shared placeholders come first; each request format appends its own from {7} on,
	/// so the argument order must keep these seven in front.
	/// </summary>
	const string CommonParameters = "pf={0}&game={1}&v={2}&pf2={3}&game2={4}&v2={5}&lang={6}";
	/// <summary>
	/// Each row is hand, gain rate and language key, read by column index in BuildGame; the casts
	/// there throw if a column changes type.
	/// </summary>
	static readonly object[,] PayTable =
	{
		{ CardsManager.HAND.kingsOrBetter, 1, "KINGS_OR_BETTER" }, { CardsManager.HAND.twoPairs, 2, "TWO_PAIRS" },
		{ CardsManager.HAND.threeOfAKind, 3, "THREE_OF_A_KIND" }, { CardsManager.HAND.straight, 5, "STRAIGHT" },
		{ CardsManager.HAND.flush, 7, "FLUSH" }, { CardsManager.HAND.fullHouse, 10, "FULL_HOUSE" },
		{ CardsManager.HAND.fourOfAKind, 20, "FOUR_OF_A_KIND" }, { CardsManager.HAND.straightFlush, 50, "STRAIGHT_FLUSH" },
		{ CardsManager.HAND.jokerRoyalFlush, 100, "JOKER_ROYAL_FLUSH" }, { CardsManager.HAND.fiveOfAKind, 200, "FIVE_OF_A_KIND" },
		{ CardsManager.HAND.naturalRoyalFlush, 1000, "NATURAL_ROYAL_FLUSH" },
	};
	/// <summary>
	/// Position i (from 0) becomes button Chips{i+1}, handler ChipsLevel{i+1}HasBeenHit and product
	/// code chips_{i+1}; ChipShop and BuildSplash both read this array, so the shop buttons and
	/// store products line up.
	/// </summary>
	static readonly int[] ChipsProducts = { 1000, 5000, 12000, 30000, 75000, 200000 };

	public static void Register()
	{
		Engine.RegisterLevel(SplashLevel, BuildSplash);
		Engine.RegisterLevel(MenuLevel, BuildMenu);
		Engine.RegisterLevel(GameLevel, BuildGame);
		Engine.RegisterLevel(DebugLevel, BuildDebug);
	}

	#region Helpers

	/// <summary>
	/// The parent is set before the local position, so x and y are relative to the parent; without
	/// a parent they are world coordinates, and z is always 0.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// Returns the same object so that a prefab can be marked inline where a field is assigned.
	/// </summary>
	static GameObject Prefab(GameObject go) { Engine.MarkPrefab(go); return go; }

	/// <summary>
	/// Every call builds a new material with its own 1×1 texture of the same name.
	/// </summary>
	static Material Mat(string name) { return new Material { name = name, mainTexture = Blank(name) }; }

	static Texture2D Blank(string name) { return new Texture2D(1, 1) { name = name }; }

	static AnimationClip Clip(string name, float length) { return new AnimationClip(name, length); }

	/// <summary>A text with its renderer; with a textID, SetButtonText fills it in the player's language.</summary>
	static SpriteText Text(string name, Transform parent, string text, string textID = null, float y = 0)
	{
		GameObject go = Go(name, parent, 0, y);
		Add<MeshRenderer>(go).sharedMaterial = Mat("font");
		SpriteText st = Add<SpriteText>(go);
		st.text = text;
		if (textID != null)
		{
			SetButtonText sbt = Add<SetButtonText>(go);
			sbt.spriteText = st;
			sbt.textID = textID;
		}
		return st;
	}

	static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, string textID = null, string label = "")
	{
		return Wire(Add<UIButton>(Go(name, parent)), target, method, textID, label);
	}

	/// <summary>
	/// Generic so that subclasses such as UIBtnChangePanel come back with their own type; the label
	/// child is named after the button plus "Label" and is empty unless a label or textID is given.
	/// </summary>
	static T Wire<T>(T button, MonoBehaviour target, string method, string textID, string label) where T : UIButton
	{
		Add<MeshRenderer>(button.gameObject).sharedMaterial = Mat("button");
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		Text(button.name + "Label", button.transform, label, textID);
		return button;
	}

	/// <summary>
	/// Target and method default to null; the options panel's back button uses that form and
	/// carries only the panel change.
	/// </summary>
	static UIBtnChangePanel BackToPanel(UIPanelManager panels, string name, Transform parent, string panel, MonoBehaviour target = null, string method = null)
	{
		UIBtnChangePanel back = Wire(Add<UIBtnChangePanel>(Go(name, parent)), target, method, "BACK", "Back");
		back.panelManager = panels;
		back.changeTo = panel;
		return back;
	}

	static TextAsset Lang()
	{
		// The file is read next to the running program on each call, and File.ReadAllText throws
		// if it is absent, which stops the splash build.
		return new TextAsset { name = "LANG", text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LANG.xml")) };
	}

	/// <summary>The chip shop, opened from the menu, the game and the loading screens.</summary>
	static GameObject ChipShop()
	{
		// Each call builds a separate shop, so the menu and the game get their own prefab.
		GameObject go = Go("ChipShop", null, 0, 0);
		ManageInAppPurchase shop = Add<ManageInAppPurchase>(go);
		shop.psrTxtCurrentStack = Text("ShopStack", go.transform, "", null, 3);
		// Counting from 1 matches the handler names; for i = 3 this builds Chips3, wired to
		// ChipsLevel3HasBeenHit and labelled "12000 chips".
		for (int i = 1; i <= ChipsProducts.Length; i++)
			Button("Chips" + i, go.transform, shop, "ChipsLevel" + i + "HasBeenHit", null, ChipsProducts[i - 1] + " chips");
		shop.backButton = Button("BackButton", go.transform, shop, "BackButtonHasBeenHit", "BACK", "Back").gameObject;
		return Prefab(go);
	}

	/// <summary>A loading screen; the tutorial one is shown before the first game, the other holds the ad.</summary>
	static GameObject LoadingScreenPrefab<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Go(name);
		// dynamic lets one builder fill LoadingScreen and LoadingScreenTutorial, which share these
		// field names; a missing field would only fail at run time, while building.
		dynamic screen = Add<T>(go);
		SpriteText loading = Text("Loading", go.transform, "Loading...", "LOADING", 2);
		TexteClignote blink = Add<TexteClignote>(loading.gameObject);
		blink.sprTxt = loading;
		blink.speed = 4;
		UIButton skip = Button("SkipButton", go.transform, screen, "SkipButtonHasBeenHit", "SKIP", "Skip");
		screen.sprTxtLoading = loading;
		screen.buttonSkip = skip.gameObject;
		screen.sprTxtButtonSkip = skip.GetComponentInChildren<SpriteText>();
		screen.buttonBuy = Button("BuyButton", go.transform, screen, "BuyButtonHasBeenHit", "BUY", "Buy chips").gameObject;
		// An empty array, not null, so there is no tutorial to show.
		screen.tutorialsGOPrefabs = new GameObject[0];
		// Left unmarked: the menu marks it at once, while the game first adds the Ad child and
		// then marks it.
		return go;
	}

	static GameObject PleaseWait(string name)
	{
		GameObject go = Go(name);
		Text("PleaseWaitText", go.transform, "");
		return Prefab(go);
	}

	#endregion

	#region Level 0: splash and persistent managers

	/// <summary>
	/// Managers made here are the ones later builders reach through static fields, such as
	/// CatalogManager.manager in BuildMenu and GarlezoManager.manager in BuildDebug, so level 0
	/// must be built first.
	/// </summary>
	static void BuildSplash()
	{
		Add<CreditsManager>(Go("CreditsManager")).initCredits = 1000;

		FontManager fonts = Add<FontManager>(Go("FontManager"));
		GameObject lang = Go("LANG");
		Add<LANG>(lang).xmlFile = Lang();
		fonts.languageManager = Prefab(lang);
		// One font set per screen width; each font is named after its size and width, for example
		// "medium960".
		fonts.fonts = new[] { 480, 960, 2048 }.Select(w => new FontManager.fontByScreenWidth
		{
			screenWidth = w,
			fonts = new[] { new FontManager.fontByName { Name = "main", smallFont = new Font { name = "small" + w }, mediumFont = new Font { name = "medium" + w }, bigFont = new Font { name = "big" + w } } }
		}).ToArray();

		GameParameters parameters = Add<GameParameters>(Go("GameParameters"));
		parameters.urlGameParametersRequest = ServerUrl + "/parameters.xml?";
		// The parameters request adds {7} and {8} to the shared seven, so its format takes nine
		// arguments.
		parameters.formatStringGameParametersRequest = CommonParameters + "&udid={7}&sig={8}";
		parameters.gameName = GameName;
		parameters.gameVersion = GameVersion;
		parameters.hmacMd5Key = SigningKey;
		parameters.gain7777DEFAULT = 5000;
		parameters.dailyCreditsDEFAULT = 500;

		GameObject sounds = Go("SoundsManager");
		SoundsManager sm = Add<SoundsManager>(sounds);
		// Two AudioSource components on one object, one given as the music source and the other as
		// the voice source.
		sm.musicSource = Add<AudioSource>(sounds);
		sm.voiceSource = Add<AudioSource>(sounds);
		sm.music = new AudioClip("music", 60);

		StoreKitCustomManager store = Add<StoreKitCustomManager>(Go("StoreKitCustomManager"));
		// The Select index starts at 0, hence the + 1: chips_1 holds 1000 chips and chips_6 holds
		// 200000.
		store.products = ChipsProducts.Select((c, i) => new StoreKitCustomManager.Product { code = "chips_" + (i + 1), chips = c }).ToList();
		GameObject popup = Go("PurchasePopup");
		StoreKitPurchasePopup purchasePopup = Add<StoreKitPurchasePopup>(popup);
		Text("PurchaseInProgress", popup.transform, "Purchase in progress...", "PURCHASE_IN_PROGRESS", 1);
		purchasePopup.PURCHASE_SUCCESSFUL_GO = Text("PurchaseSuccessful", popup.transform, "{0}", "PURCHASE_SUCCESSFUL").gameObject;
		// The success text starts inactive; its "{0}" text is a format placeholder.
		purchasePopup.PURCHASE_SUCCESSFUL_GO.SetActive(false);
		Button("OkButton", popup.transform, purchasePopup, "CloseButtonHasBeenHit", "OK", "OK");
		store.purchasePopupPrefab = Prefab(popup);

		CatalogManager catalog = Add<CatalogManager>(Go("CatalogManager"));
		catalog.urlCatalog = ServerUrl + "/catalog.xml?";
		catalog.formatStringParametersCatalog = CommonParameters;
		GameObject retrieve = Go("RetrieveCatalog");
		Add<RetrieveCatalog>(retrieve);
		catalog.goRetrieveCatalog = Prefab(retrieve);
		GameObject fetch = Go("FetchPicture");
		Add<FetchPicture>(fetch);
		catalog.goFetchPicture = Prefab(fetch);
		GameObject catalogPopup = Go("CatalogPopup");
		Add<CatalogPopup>(catalogPopup).logoGarlezo = Blank("garlezo_logo");
		catalog.catalogPopup = Prefab(catalogPopup);

		InAppPurchaseTracking tracking = Add<InAppPurchaseTracking>(Go("InAppPurchaseTracking"));
		tracking.gameName = GameName;
		tracking.gameVersion = GameVersion;
		tracking.hmacMd5Key = SigningKey;
		tracking.urlTrackingBuyRequest = ServerUrl + "/track?action=buy&";
		tracking.urlTrackingSpendRequest = ServerUrl + "/track?action=spend&";
		tracking.urlTrackingWinRequest = ServerUrl + "/track?action=win&";
		// The chained assignment gives buy, spend and win the same format, with {7} to {10} after
		// the shared seven.
		tracking.formatStringParametersBuyRequest = tracking.formatStringParametersSpendRequest = tracking.formatStringParametersWinRequest =
			CommonParameters + "&udid={7}&item={8}&c={9}&sig={10}";

		// baseURL is static and is set before the AdManager component is added.
		AdManager.baseURL = ServerUrl + "/ads/";
		GameObject ads = Go("AdManager");
		AdManager adManager = Add<AdManager>(ads);
		adManager.applicationNameOnServer = GameName;
		adManager.applicationVersionOnServer = GameVersion;
		Add<TorsalixAdProvider>(ads);

		SlidingValues sliding = Add<SlidingValues>(Go("SlidingValues"));
		sliding.menuSlideNValues = 100;
		sliding.menuSlideStart = 0;
		sliding.menuSlideEnd = 1;

		GarlezoManager garlezo = Add<GarlezoManager>(Go("GarlezoManager"));
		garlezo.urlActivateGarlezo = ServerUrl + "/garlezo.xml?game=" + GameName;
		garlezo.gameName = GameName;
		garlezo.gameVersion = GameVersion;
		GameObject request = Go("ActivateGarlezoRequest");
		Add<ActivateGarlezoRequest>(request);
		garlezo.activateGarlezoRequestPrefab = Prefab(request);

		Add<SocialNetManager>(Go("SocialNetManager"));

		GameObject splash = Go("Splash");
		GUIDisplayPictureOnScreen picture = Add<GUIDisplayPictureOnScreen>(splash);
		picture.textureIphone = Blank("splash_phone");
		picture.textureIpad = Blank("splash_tablet");
		Add<LoadNextLevelAfterStart>(splash);
	}

	#endregion

	#region Level 1: menu

	static void BuildMenu()
	{
		// The stack group sits at (-3, 3); its text, button, instructions and mini-game are
		// children and move with it.
		GameObject stack = Go("Stack", null, -3, 3);
		RaiseYourInitialStack raise = Add<RaiseYourInitialStack>(stack);
		raise.startStack = 1000;
		raise.psrTxtCurrentStack = Text("StackText", stack.transform, "");
		raise.button = Button("StackButton", stack.transform, raise, "ChooseYourInitialStackHasBeenHit", "GET_CHIPS", "Get chips").gameObject;
		raise.inAppPurchasePopupPrefab = ChipShop();
		raise.sprTxtInstructionsMiniGame = Text("MiniGameInstructions", stack.transform, "", "MINI_GAME_INSTRUCTIONS", -2).gameObject;
		GameObject mini = Go("MiniGame7777", stack.transform, 0, -3);
		MiniGame777 miniGame = Add<MiniGame777>(mini);
		miniGame.turnSpeed = 1;
		miniGame.turnSpeedCoef = 0.7f;
		// Four digit texts, Digit0 to Digit3, each starting at "0".
		miniGame.numbers = Enumerable.Range(0, 4).Select(i => Text("Digit" + i, mini.transform, "0")).ToArray();
		Button("MiniGameButton", mini.transform, miniGame, "ButtonHasBeenHit", null, "Stop");
		raise.miniGame7777 = mini;

		GameObject menuGo = Go("Menu");
		Menu menu = Add<Menu>(menuGo);
		GameObject panelsGo = Go("Panels", menuGo.transform);
		UIPanelManager panels = Add<UIPanelManager>(panelsGo);
		menu.panelManager = panels;

		GameObject main = Go("MainPanel", panelsGo.transform);
		Add<UIPanel>(main);
		menu.playButtonGO = Button("PlayButton", main.transform, menu, "PlayButtonHasBeenHit", "PLAY", "Play").gameObject;
		menu.moreGamesButtonGO = Button("MoreGamesButton", main.transform, menu, "MoreGamesButtonHasBeenHit", "MORE_GAMES", "More Games").gameObject;
		Button("OptionsButton", main.transform, menu, "OptionsButtonHasBeenHit", "OPTIONS", "Options");
		Button("InstructionsButton", main.transform, menu, "InstructionsButtonHasBeenHit", "INSTRUCTIONS", "Instructions");
		menu.sprTxtSpinToWin = Text("SpinToWin", main.transform, "");
		// The target is the CatalogManager created in level 0; if the menu were built without it,
		// this button would have a null target.
		Button("CatalogButton", main.transform, CatalogManager.manager, "OpenCatalogPopup", null, "Garlezo");
		// Every panel starts inactive; the panel manager holds them under one parent.
		main.SetActive(false);

		GameObject more = Go("MoreGamesPanel", panelsGo.transform);
		Add<UIPanel>(more);
		GameObject listGo = Go("MoreGamesList", more.transform);
		UIScrollList list = Add<UIScrollList>(listGo);
		list.viewableArea = new Vector2(2, 1);
		menu.listMoreGames = list;
		RescaleFormerDrawsList rescale = Add<RescaleFormerDrawsList>(listGo);
		rescale.refScreenRatio = 1.5f;
		rescale.scrollList = list;
		rescale.scrollListBckg = Go("ListBackground", more.transform).transform;
		rescale.endCartouche = Go("ListEnd", more.transform, 4, 0).transform;
		GameObject arrows = Go("Arrows", more.transform);
		ManageArrowClick arrowClick = Add<ManageArrowClick>(arrows);
		arrowClick.scrollList = list;
		arrowClick.deltaRelMove = 0.5f;
		PositionArrows position = Add<PositionArrows>(arrows);
		position.refScreenRatio = 1.5f;
		position.leftArrow = Button("LeftArrow", arrows.transform, arrowClick, "LeftArrowHasBeenClicked", null, "<").transform;
		position.rightArrow = Button("RightArrow", arrows.transform, arrowClick, "RightArrowHasBeenClicked", null, ">").transform;
		// Button places every arrow at its parent's origin, so the right arrow is moved 6 units to
		// the right afterwards.
		position.rightArrow.localPosition = new Vector3(6, 0, 0);
		// "MainPanel" is the name given to the main panel object above, so renaming one requires
		// renaming the other.
		BackToPanel(panels, "BackButton", more.transform, "MainPanel", menu, "MenuButtonHasBeenHitFromMoreGames");
		more.SetActive(false);

		// The list item is built with no parent and marked as a prefab; its picture child sits one
		// unit above the description.
		GameObject item = Go("MoreGamesItem");
		UIListItem listItem = Add<UIListItem>(item);
		Add<MeshRenderer>(item).sharedMaterial = Mat("button");
		listItem.spriteText = Text("Description", item.transform, "");
		GamePicture gamePicture = Add<GamePicture>(item);
		GameObject pix = Go("Picture", item.transform, 0, 1);
		gamePicture.pixRenderer = Add<MeshRenderer>(pix);
		gamePicture.pixRenderer.sharedMaterial = Mat("picture");
		menu.moreGamesListItemPrefab = Prefab(item);

		GameObject options = Go("OptionsPanel", panelsGo.transform);
		Add<UIPanel>(options);
		// With no textID and no label the child text stays empty, and the menu keeps it in order
		// to fill it itself.
		menu.sprTxtSound = Button("SoundButton", options.transform, menu, "SoundButtonHasBeenHit").GetComponentInChildren<SpriteText>();
		menu.sprTxtVoice = Button("VoiceButton", options.transform, menu, "VoiceButtonHasBeenHit").GetComponentInChildren<SpriteText>();
		BackToPanel(panels, "BackButton", options.transform, "MainPanel");
		options.SetActive(false);

		GameObject instructions = Go("InstructionsPopup");
		Instructions instructionsScript = Add<Instructions>(instructions);
		Text("InstructionsText", instructions.transform, "", "INSTRUCTIONS_TEXT");
		Button("OkButton", instructions.transform, instructionsScript, "MenuButtonHasBeenHit", "OK", "OK");
		menu.instructionsPopupPrefab = Prefab(instructions);

		menu.loadingGamePleaseWaitGOPrefab = PleaseWait("LoadingGamePleaseWait");
		menu.loadingScreenTutorialGOPrefab = Prefab(LoadingScreenPrefab<LoadingScreenTutorial>("LoadingScreenTutorial"));
	}

	#endregion

	#region Level 2: the game

	/// <summary>A card: the slot that CardsManager lays out, holding the face with its HOLD label.</summary>
	static GameObject CardPrefab()
	{
		// The Card and the UIButton share the face object; Describe checks for Card first, so a
		// face is listed as a card, not a button, while "tap Card N" still reaches the N-th face.
		GameObject slot = Go("CardSlot");
		Add<MeshRenderer>(slot).sharedMaterial = Mat("card_shadow");
		Add<ChangeMaterialColor>(slot);
		GameObject face = Go("Card", slot.transform);
		face.transform.localScale = new Vector3(1.4f, 2, 1);
		Card card = Add<Card>(face);
		card.cardMeshRenderer = Add<MeshRenderer>(face);
		card.cardMaterial1 = Mat("cards1");
		card.cardMaterial2 = Mat("cards2");
		// holdGO is the object whose activeSelf Describe reports as HOLD.
		card.holdGO = Text("Hold", face.transform, "HOLD", "HOLD", 1).gameObject;
		UIButton tap = Add<UIButton>(face);
		tap.scriptWithMethodToInvoke = card;
		tap.methodToInvoke = "CardHasBeenHit";
		return Prefab(slot);
	}

	static GameObject Message(string name)
	{
		GameObject go = Go(name, null, 0, 1);
		Text("MessageText", go.transform, "");
		return Prefab(go);
	}

	static void BuildGame()
	{
		GameObject cameraGo = Go("CameraGUI");
		// The camera sits at z = -10, and GUI objects are parented to its transform, so their
		// local positions are relative to it.
		cameraGo.transform.localPosition = new Vector3(0, 0, -10);
		Camera camera = Add<Camera>(cameraGo);
		Transform gui = cameraGo.transform;
		// One card prefab is shared by the battle popup and the cards manager.
		GameObject cardPrefab = CardPrefab();

		GameObject table = Go("Table", gui);
		Add<MeshRenderer>(table).sharedMaterial = Mat("table");
		Add<RescaleToScreenSize>(table).refScreenRatio = 1.5f;
		GameObject dealerBackground = Go("DealerBackground", gui);
		Add<MeshRenderer>(dealerBackground).sharedMaterial = Mat("dealer_background");
		Add<XRescaleDealerBckgToScreenSize>(dealerBackground).refScreenRatio = 1.5f;

		GameObject gmGo = Go("GameManager");
		GameManager gm = Add<GameManager>(gmGo);
		gm.backButtonGO = Button("BackButton", gui, gm, "BackButtonHasBeenHit", "MENU", "Menu").gameObject;
		gm.backButtonGO.transform.localPosition = new Vector3(-6, 4, 0);
		Add<XPositionGUIElement>(gm.backButtonGO).refScreenRatio = 1.5f;
		gm.loadingMenuPleaseWaitGOPrefab = PleaseWait("LoadingMenuPleaseWait");
		gm.inAppPurchasePopupPrefab = ChipShop();
		GameObject adScreen = LoadingScreenPrefab<LoadingScreen>("LoadingScreen");
		Ad ad = Add<Ad>(Go("Ad", adScreen.transform));
		ad.adPlacementName = "Loading Screen";
		// The ad loading screen is tied to MenuLevel through loadedLevel.
		Add<DestroyGOWhenLevelLoaded>(adScreen).loadedLevel = MenuLevel;
		gm.loadingScreenGOPrefab = Prefab(adScreen);

		GameObject menuInGame = Go("MenuInGame");
		MenuInGame mig = Add<MenuInGame>(menuInGame);
		Button("ContinueButton", menuInGame.transform, mig, "ContinueButtonHasBeenHit", "CONTINUE", "Continue");
		mig.sprTxtSound = Button("SoundButton", menuInGame.transform, mig, "SoundButtonHasBeenHit").GetComponentInChildren<SpriteText>();
		mig.sprTxtVoice = Button("VoiceButton", menuInGame.transform, mig, "VoiceButtonHasBeenHit").GetComponentInChildren<SpriteText>();
		Button("MenuButton", menuInGame.transform, mig, "MenuButtonHasBeenHit", "MENU", "Menu");
		gm.menuInGamePrefab = Prefab(menuInGame);

		GameObject battle = Go("BattlePopup");
		BattleManager bm = Add<BattleManager>(battle);
		bm.cardGOPrefab = cardPrefab;
		bm.spaceBetweenCards = 0.3f;
		bm.nDoublesSendMessage = 2;
		bm.msgGOPrefab = Message("BattleMessage");
		bm.buttonDouble = Button("DoubleButton", battle.transform, bm, "DoubleButtonHasBeenHit", "DOUBLE", "Double").gameObject;
		bm.buttonNoThanks = Button("NoThanksButton", battle.transform, bm, "CollectButtonHasBeenHit", "NO_THANKS", "No thanks").gameObject;
		gm.battlePopupGOPrefab = Prefab(battle);

		GameObject cmGo = Go("CardsManager", gui, 0, -1);
		CardsManager cm = Add<CardsManager>(cmGo);
		cm.refundRate = 0.9f;
		cm.centerCardsYOffset = -3;
		cm.distFromSide = 8;
		cm.radiusCards = 4;
		cm.angleCards = 0.6f;
		cm.cardGOPrefab = cardPrefab;
		cm.spaceBetweenCards = 0.2f;
		// Hands enter listHandsInfo in PayTable order, lowest gain first.
		for (int i = 0; i < PayTable.GetLength(0); i++)
			cm.listHandsInfo.Add(new CardsManager.HANDINFO { hand = (CardsManager.HAND)PayTable[i, 0], gainRate = (int)PayTable[i, 1], langName = (string)PayTable[i, 2] });
		// The bank button calls the GameManager, not the CardsManager that holds it.
		cm.buttonBank = Button("BankButton", gui, gm, "BuyChipsButtonHasBeenHit", null, "Bank");
		cm.buttonBank.transform.localPosition = new Vector3(-5, -4, 0);
		cm.sprTxtBank = Text("BankValue", cm.buttonBank.transform, "", null, -0.5f);
		GameObject jeton = Go("Jeton", gui, 0, 2);
		Add<MeshRenderer>(jeton);
		Jeton chip = Add<Jeton>(jeton);
		chip.materials = new[] { Mat("chip_red"), Mat("chip_blue") };
		chip.index = 1;
		JetonGoBackHome home = Add<JetonGoBackHome>(jeton);
		home.speed = 3;
		// This is the bank button's world position: camera (0, 0, -10) plus its local (-5, -4, 0).
		home.target = new Vector3(-5, -4, -10);
		cm.buttonDeal = Button("DealButton", gui, cm, "DealButtonHasBeenHit", null, "Deal").gameObject;
		SpriteRescaleLoop pulse = Add<SpriteRescaleLoop>(cm.buttonDeal);
		pulse.durationAnimLoop = 1;
		pulse.durationPause = 2;
		pulse.targetScaleCoef = 1.1f;
		cm.buttonCollect = Button("CollectButton", gui, cm, "CollectButtonHasBeenHit", "COLLECT", "Collect").gameObject;
		// Collect and double start inactive, unlike deal and bet.
		cm.buttonCollect.SetActive(false);
		cm.buttonDouble = Button("DoubleButton", gui, cm, "DoubleButtonHasBeenHit", "DOUBLE", "Double").gameObject;
		cm.buttonDouble.SetActive(false);
		cm.buttonBetValue = Button("BetValueButton", gui, cm, "IncBetValueButtonHasBeenHit", null, "Bet");
		cm.sprTxtBetValue = Text("BetValue", cm.buttonBetValue.transform, "", null, -0.5f);
		// The bank and bet buttons get the same animation colour.
		foreach (UIButton animated in new[] { cm.buttonBank, cm.buttonBetValue })
		{
			BetValueButtonAnimation animation = Add<BetValueButtonAnimation>(animated.gameObject);
			animation.button = animated;
			animation.targetColor = new Color(1, 0.8f, 0.2f, 1);
		}
		GameObject betGfx = Go("BetGraphics", cm.buttonBetValue.transform);
		BetValueDisplayGfx gfx = Add<BetValueDisplayGfx>(betGfx);
		gfx.betValueButtonGfxENGOPrefab = Prefab(Add<MeshRenderer>(Go("BetGraphicsEN")).gameObject);
		gfx.betValueButtonGfxFRGOPrefab = Prefab(Add<MeshRenderer>(Go("BetGraphicsFR")).gameObject);
		cm.msgGOPrefab = Message("Message");
		GameObject gain = Go("Gain");
		SlideAndFadeOut slide = Add<SlideAndFadeOut>(gain);
		slide.sprTxt = Add<SpriteText>(gain);
		Add<MeshRenderer>(gain);
		slide.moveSpeed = 2;
		slide.duration = 1.5f;
		cm.gainPrefab = Prefab(gain);
		// A button with no parent, target, method or textID; only its "New Deal" label is set.
		cm.extraDealButtonPrefab = Prefab(Button("NewDealButton", null, null, null, null, "New Deal").gameObject);

		GameObject panel = Go("HandsPanel", gui, 9, 4);
		HandsPanelManager hpm = Add<HandsPanelManager>(panel);
		hpm.cameraGUI = camera;
		hpm.distIn = 3;
		// Rows are built from the highest gain down, at y = -0.5 * (11 - i): the last row (i = 10)
		// is at -0.5 and the first (i = 0) at -5.5, so the largest gain is on top.
		for (int i = PayTable.GetLength(0) - 1; i >= 0; i--)
		{
			GameObject row = Go("Row" + i, panel.transform, 0, -0.5f * (PayTable.GetLength(0) - i));
			GameObject back = Go("Highlight", row.transform);
			Add<MeshRenderer>(back).sharedMaterial = Mat("highlight");
			Add<ShinyTile>(back).speed = 3;
			hpm.listHandsInPanel.Add(new HandsPanelManager.HANDINPANEL
			{
				hand = (CardsManager.HAND)PayTable[i, 0],
				sprTxtName = Text("HandName", row.transform, (string)PayTable[i, 2]),
				sprTxtXN = Text("HandGain", row.transform, ""),
				highlightedOffsetPos = new Vector3(0.1f, 0, 0),
				highlightedBackGO = back,
			});
		}
		PanelLineDrawer lines = Add<PanelLineDrawer>(panel);
		lines.horizLineLength = 4;
		lines.tabHeight = 6;
		// Eleven rows give relative heights i / 11: 0, about 0.09, and so on up to about 0.91.
		lines.linesRelYPos = Enumerable.Range(0, PayTable.GetLength(0)).Select(i => i / (float)PayTable.GetLength(0)).ToArray();
		lines.tabLinesMaterial = Mat("lines");
		lines.tabLinesWidth = 2;
		lines.vertLineXRelPos = 0.4f;
		hpm.panelLineDrawer = lines;

		BuildHostess(gui, camera);

		GameObject welcome = Go("Welcome", gui, 0, 2);
		ScaleAndFadeOut fade = Add<ScaleAndFadeOut>(welcome);
		fade.sprite = Text("WelcomeText", welcome.transform, "Good luck!", "GOOD_LUCK");
		fade.spriteBckg = Add<PackedSprite>(welcome);
		fade.targetScaleCoef = 1.5f;
		fade.duration = 2;
	}

	/// <summary>The hostess: her media, one response per game event, her layout and effects.</summary>
	static void BuildHostess(Transform gui, Camera camera)
	{
		// Between screen ratios 1.33 and 1.78 the position settings run from x = -5 to x = -7.
		GameObject hostess = Go("Hostess", gui, -6, 0);
		HostessSetPosition setPosition = Add<HostessSetPosition>(hostess);
		setPosition.minScreenRatio = 1.33f;
		setPosition.maxScreenRatio = 1.78f;
		setPosition.minPos = new Vector3(-5, 0, 0);
		setPosition.maxPos = new Vector3(-7, 0, 0);
		HostessManager hm = Add<HostessManager>(hostess);
		HostessMedia media = Add<HostessMedia>(hostess);
		GameObject body = Go("Body", hostess.transform);
		Add<MeshRenderer>(body).sharedMaterial = Mat("hostess");
		hm.characterAnimation = Add<Animation>(body);
		Add<Croupiere>(Go("Croupiere", body.transform));
		GameObject face = Go("Face", body.transform, 0, 2);
		MegaMorphAnimator morph = Add<MegaMorphAnimator>(face);
		Add<MegaMorph>(face);
		Add<LookAtTarget>(face).target = camera.transform;
		PlayMorphAnimation morphAtStart = Add<PlayMorphAnimation>(face);
		morphAtStart.morphAnimators = new[] { morph };
		morphAtStart.megaMorphs = new[] { face.GetComponent<MegaMorph>() };
		hm.morphAnimators = new[] { morph };
		hm.frequencyCoefs = new[] { 1, 2, 4 };
		// The idle response has event type NONE and is filled below with two idle media, both of
		// high frequency.
		hm.idleResponse = new HostessManager.EventResponse { eventType = HostessManager.EVENTTYPE.NONE };
		hm.maxWaitingTime = 20;

		foreach (string idle in new[] { "idle_breathe", "idle_smile" })
		{
			media.listMedias.Add(new HostessMedia.MEDIA { name = idle, animClip = Clip(idle, 4) });
			hm.idleResponse.mediaResponses.Add(new HostessManager.MediaResponse { mediaRefName = idle, frequency = HostessManager.FREQUENCY.high });
		}
		// Each event type except NONE gets two takes; an event X yields media "x_a" (high
		// frequency, with a morph clip) and "x_b" (low frequency, without).
		foreach (HostessManager.EVENTTYPE e in Enum.GetValues(typeof(HostessManager.EVENTTYPE)))
		{
			if (e == HostessManager.EVENTTYPE.NONE) continue;
			HostessManager.EventResponse response = new HostessManager.EventResponse { eventType = e };
			foreach (string take in new[] { "a", "b" })
			{
				string name = e.ToString().ToLower() + "_" + take;
				media.listMedias.Add(new HostessMedia.MEDIA { name = name, audioClip = new AudioClip("voice_" + name, 1.5f), audioDelay = 0.2f, animClip = Clip(name, 2), morphAnimClip = take == "a" ? Clip("morph_" + name, 2) : null });
				response.mediaResponses.Add(new HostessManager.MediaResponse { mediaRefName = name, frequency = take == "a" ? HostessManager.FREQUENCY.high : HostessManager.FREQUENCY.low });
			}
			hm.listEventResponses.Add(response);
		}
		// Every media adds its animation clip under the clip's own name; morph.clips takes the
		// morph clip name, or the animation name when there is none, one entry per media.
		foreach (HostessMedia.MEDIA m in media.listMedias)
		{
			hm.characterAnimation.AddClip(m.animClip, m.animClip.name);
			morph.clips.Add(m.morphAnimClip != null ? m.morphAnimClip.name : m.animClip.name);
		}
		// The insertion at index 1 shifts every later entry, so from here on morph.clips[k + 1]
		// belongs to listMedias[k] for k of 1 or more, while entry 0 stays idle_breathe.
		morph.clips.Insert(1, "morph_welcome");
		// The default clip is the first media, idle_breathe.
		hm.characterAnimation.clip = media.listMedias[0].animClip;
	}

	#endregion

	#region Level 3: debug tools

	static void BuildDebug()
	{
		GameObject player = Go("PlayAudio");
		PlayAudio playAudio = Add<PlayAudio>(player);
		Add<AudioSource>(player);
		Animation animation = Add<Animation>(player);
		MegaMorphAnimator morph = Add<MegaMorphAnimator>(player);
		playAudio.morphAnimators = new[] { morph };
		foreach (string name in new[] { "hello", "win", "lose" })
		{
			// Each debug media uses a 1 s voice clip named voice_NAME and a 2 s animation named
			// anim_NAME, which is also added to the Animation and to the morph list.
			PlayAudio.MEDIA m = new PlayAudio.MEDIA { name = name, audioClip = new AudioClip("voice_" + name, 1), audioDelay = 0.5f, animClip = Clip("anim_" + name, 2) };
			playAudio.listMedias.Add(m);
			animation.AddClip(m.animClip, m.animClip.name);
			morph.clips.Add(m.animClip.name);
		}

		GameObject cube = Go("NormalsCube");
		ShowNormals normals = Add<ShowNormals>(cube);
		normals.showNormals = true;
		// The bits of i give the corners: bit 0 sets x, bit 1 sets y and bit 2 sets z, so i = 5
		// gives (1, 0, 1); each normal points from the cube centre out through its corner.
		Vector3[] corners = Enumerable.Range(0, 8).Select(i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1)).ToArray();
		Add<MeshFilter>(cube).sharedMesh = new Mesh { vertices = corners, normals = corners.Select(c => (c - new Vector3(0.5f, 0.5f, 0.5f)).normalized).ToArray(), triangles = new int[36] };

		GameObject popup = Go("GarlezoGameOverPopup");
		GarlezoGameOverPopup gameOver = Add<GarlezoGameOverPopup>(popup);
		gameOver.labelSpriteText = Text("GameOverText", popup.transform, "");
		gameOver.textButtonGarlezo = Button("GarlezoButton", popup.transform, gameOver, "GarlezoButtonHasBeenHit").GetComponentInChildren<SpriteText>();
		gameOver.text = "Game over";
		gameOver.garlezoDisplayName = "Garlezo";
		// The URL comes from the level 0 manager when it exists, else it is an empty string.
		gameOver.urlGarlezo = GarlezoManager.manager ? GarlezoManager.manager.urlGarlezoFromLogo : string.Empty;

		GameObject ball = Go("Ball");
		// The ball is turned 30 degrees about the y axis before the follow camera is given its
		// transform.
		ball.transform.localRotation = Quaternion.Euler(0, 30, 0);
		Add<CameraFollowsBall>(Go("BallCamera")).ball = ball.transform;
	}

	#endregion
}
