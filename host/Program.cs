// The host example: it does the engine's part for this game. It builds the scenes (Scenes.cs),
// loads level 0 and plays, reading one command a line on standard input and printing the screen
// after each. Commands: tap NAME [N], wait SECONDS, key Escape, gui LABEL, level N (debug level
// only), quit. Unity's -screen-width / -screen-height arguments set the screen size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Counts of Engine.Shown and Engine.OpenedUrls entries already printed; Describe prints only
	/// the entries after these counts, so each screen lists just what was shown or opened since the
	/// previous screen.
	/// </summary>
	static int shownPrinted, urlsPrinted;

	public static void Main(string[] args)
	{
		// The loop stops one short of the end so that args[i + 1] always exists; a flag given as
		// the last argument is ignored, and a non-numeric size makes int.Parse throw before any
		// level loads.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "-screen-width") UnityEngine.Screen.width = int.Parse(args[i + 1]);
			if (args[i] == "-screen-height") UnityEngine.Screen.height = int.Parse(args[i + 1]);
		}
		Start();
		// Two seconds of frames run in real time before the first screen is printed.
		Play(2, true);
		Console.WriteLine(Describe());
		string line;
		// Input ends the loop on a "quit" word, on end of input or once the engine reports a quit
		// request; "quit" itself is neither echoed nor followed by a screen.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			Console.WriteLine("> " + line.Trim());
			// A bad command (unknown word, missing argument, unparsable number or key) only prints
			// its message after "! "; the screen is still printed and reading goes on.
			try { Command(words); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
			Console.WriteLine(Describe());
		}
	}

	/// <summary>Registers the scene builders and loads level 0, as the player does.</summary>
	public static void Start()
	{
		Scenes.Register();
		Engine.LoadLevel(Scenes.SplashLevel);
	}

	public static void Command(string[] words)
	{
		// Every accepted command runs frames afterwards so that its effect appears in the next
		// Describe: 0.5 s for tap, gui and level, 0.2 s for key, and the given span for wait.
		switch (words[0])
		{
			case "tap":
				Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
				Play(0.5f, true);
				break;
			case "wait":
				// Invariant culture makes "1.5" parse the same way whatever the machine's locale
				// is.
				Play(float.Parse(words[1], CultureInfo.InvariantCulture), true);
				break;
			case "key":
				// Enum.Parse is case-sensitive here, so "escape" throws while "Escape" works.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Play(0.2f, true);
				break;
			case "gui":
				// GUI labels can hold spaces, so the remaining words are joined again; runs of
				// spaces collapse to one, since empty entries were dropped when splitting.
				Engine.ClickGui(string.Join(" ", words.Skip(1)));
				Play(0.5f, true);
				break;
			case "level":
				int level = int.Parse(words[1]);
				if (level != Scenes.DebugLevel) throw new Exception("only the debug level " + Scenes.DebugLevel + " can be opened");
				Application.LoadLevel(level);
				Play(0.5f, true);
				break;
			default:
				throw new Exception("unknown command " + words[0]);
		}
	}

	/// <summary>Runs frames for a span of game time; paced in real time, server replies arrive as on a device.</summary>
	public static void Play(float seconds, bool realTime)
	{
		// Frames run until the accumulated frame steps reach the span, so 0.5 s at a 0.02 s step
		// gives about 25 frames; a span of zero or less runs none.
		for (float t = 0; t < seconds; t += Engine.frameStep)
		{
			Engine.Frame();
			if (realTime) Thread.Sleep((int)(Engine.frameStep * 1000));
		}
	}

	/// <summary>Taps the N-th active button of that name, counting from 1.</summary>
	public static void Tap(string name, int n = 1)
	{
		// Matches are counted in SceneObjects order among active objects carrying a UIButton; n =
		// 2 skips the first match, and n of 0 or less skips nothing.
		UIButton button = Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy)
			.Select(g => g.GetComponent<UIButton>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
		if (button == null) throw new Exception("no button " + name + " " + n);
		button.Tap();
	}

	static bool Visible(GameObject go)
	{
		Renderer r = go.GetComponent<Renderer>();
		// An object without a Renderer counts as visible when it is active.
		return go.activeInHierarchy && (r == null || r.enabled);
	}

	/// <summary>A card's face, read from its material, or its back when it is turned away.</summary>
	public static string CardFace(Card card)
	{
		// A forward vector pointing to negative z means the card has been turned away from the
		// view.
		if (card.transform.forward.z < 0) return "back";
		Material m = card.cardMeshRenderer.sharedMaterial;
		// The texture offset is mapped back to a column and a colour row: x = 3/7 gives column 3,
		// and y = 0.5 gives colour (0.75 - 0.5) * 4 = 1.
		int column = Mathf.RoundToInt(m.mainTextureOffset.x * 7);
		Card.CARDCOLOR color = (Card.CARDCOLOR)Mathf.RoundToInt((0.75f - m.mainTextureOffset.y) * 4);
		if (m.name == "cards2" && column == 6) return "joker";
		// On "cards2" the column is shifted by 6, so column 2 is value 8; on the other material
		// column 0 is the ace and column 3 is value 2.
		Card.CARDVALUE value = m.name == "cards2" ? (Card.CARDVALUE)(column + 6) : column == 0 ? Card.CARDVALUE.As : (Card.CARDVALUE)(column - 1);
		return value + "-" + color;
	}

	/// <summary>What is on screen: level, texts, buttons, cards, pictures, alerts, URLs, sounds, animations.</summary>
	public static string Describe()
	{
		List<string> texts = new List<string>(), buttons = new List<string>(), cards = new List<string>(), pictures = new List<string>();
		// Labels already reported inside a card or button line go here, so the second pass does
		// not list them again as loose texts.
		HashSet<SpriteText> labels = new HashSet<SpriteText>();
		foreach (GameObject go in Engine.SceneObjects().Where(Visible))
		{
			UIButton button = go.GetComponent<UIButton>();
			Card card = go.GetComponent<Card>();
			if (card != null)
			{
				cards.Add(CardFace(card) + (card.holdGO.activeSelf ? " HOLD" : ""));
				labels.Add(card.holdGO.GetComponent<SpriteText>());
			}
			else if (button != null)
			{
				SpriteText label = go.GetComponentInChildren<SpriteText>();
				if (label != null) labels.Add(label);
				// Newlines in a button label become spaces, and a colour alpha under 0.5 marks the
				// button as dimmed.
				buttons.Add(go.name + (label != null && label.Text != "" ? " \"" + label.Text.Replace("\n", " ") + "\"" : "") + (button.color.a < 0.5f ? " (dimmed)" : ""));
			}
			GamePicture picture = go.GetComponent<GamePicture>();
			// Textures 1 pixel wide, such as those Blank builds in Scenes, are skipped, so only
			// fetched pictures are listed.
			if (picture != null && picture.pixRenderer.sharedMaterial.mainTexture.width > 1)
				pictures.Add(picture.pixRenderer.sharedMaterial.mainTexture.width + "x" + picture.pixRenderer.sharedMaterial.mainTexture.height);
			// Seven is the length of "Vector ", so only the rest of the name is printed.
			if (go.name.StartsWith("Vector ")) pictures.Add("lines " + go.name.Substring(7));
		}
		// This pass must follow the first loop, which fills labels; empty or fully transparent
		// texts are left out.
		foreach (SpriteText st in Engine.SceneObjects().Where(Visible).Select(g => g.GetComponent<SpriteText>()))
			if (st != null && !labels.Contains(st) && st.Text != "" && st.color.a > 0) texts.Add("\"" + st.Text.Replace("\n", " / ") + "\"");
		pictures.AddRange(Engine.GuiTextures.Select(t => "gui " + t.name));

		StringBuilder screen = new StringBuilder();
		screen.AppendLine("== level " + Application.loadedLevel + ", credits " + (CreditsManager.manager ? CreditsManager.manager.credits.ToString() : "-"));
		Line(screen, "texts", texts);
		Line(screen, "buttons", buttons);
		Line(screen, "gui buttons", Engine.GuiButtons);
		Line(screen, "cards", cards);
		Line(screen, "pictures", pictures);
		// Both lists are read before the counts are updated, so the new entries appear once and
		// are not printed again.
		Line(screen, "shown", Engine.Shown.Skip(shownPrinted));
		Line(screen, "opened", Engine.OpenedUrls.Skip(urlsPrinted));
		shownPrinted = Engine.Shown.Count;
		urlsPrinted = Engine.OpenedUrls.Count;
		// Sounds, animations and morphs are taken from every scene object, visible or not.
		Line(screen, "sounds", Engine.SceneObjects().SelectMany(g => g.GetComponents<AudioSource>()).SelectMany(a => a.Playing).Select(c => c.name));
		Line(screen, "animations", Engine.SceneObjects().Select(g => g.GetComponent<Animation>()).Where(a => a != null)
			.SelectMany(a => a.Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name + (a.crossFading ? " (crossfade)" : ""))));
		Line(screen, "morphs", Engine.SceneObjects().Select(g => g.GetComponent<MegaMorphAnimator>()).Where(m => m != null && m.playing != null).Select(m => m.playing));
		foreach (CatalogPopup popup in Engine.SceneObjects().Select(g => g.GetComponent<CatalogPopup>()).Where(p => p != null))
			screen.AppendLine("catalogue popup: " + string.Join(" | ", CatalogManager.manager.catalog.Select(c => c.name)) + (popup.urlGarlezo != "" ? ", Garlezo link " + popup.urlGarlezo : ""));
		if (GarlezoManager.manager)
			Line(screen, "garlezo", new[] { GarlezoManager.manager.activateGarlezo ? "active " + GarlezoManager.manager.urlGarlezoFromLogo : GarlezoManager.manager.canDisplayMenuButton ? "menu button" : "" }.Where(s => s != ""));
		if (Engine.QuitRequested) screen.AppendLine("quit");
		return screen.ToString().TrimEnd();
	}

	static void Line(StringBuilder screen, string title, IEnumerable<string> items)
	{
		// An empty sequence prints no line at all, which keeps screens short.
		if (items.Any()) screen.AppendLine(title + ": " + string.Join(" | ", items));
	}
}
