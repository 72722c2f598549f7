using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test's world, built by the host's scene builders: emptied objects, PlayerPrefs and data
/// folder, and a game server on 127.0.0.1 that answers what the test puts in Replies.
/// </summary>
public sealed class World : IDisposable
{
	public static readonly Dictionary<string, byte[]> Replies = new Dictionary<string, byte[]>();
	public static readonly List<string> Requests = new List<string>();
	static readonly string serverUrl = Serve();
	public readonly string dataDir = Directory.CreateTempSubdirectory().FullName;

	static string Serve()
	{
		HttpListener listener = new HttpListener();
		string url = "http://127.0.0.1:" + new System.Random().Next(20000, 40000);
		listener.Prefixes.Add(url + "/");
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body;
				lock (Requests) Requests.Add(context.Request.Url.PathAndQuery);
				// The ad server's reply is chosen by its Action parameter, as the server stand-in does.
				lock (Replies) Replies.TryGetValue(context.Request.Url.AbsolutePath + context.Request.QueryString["Action"], out body);
				context.Response.StatusCode = body == null ? 404 : 200;
				context.Response.OutputStream.Write(body ?? new byte[0]);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}

	public World(string language = "en_US", bool server = true)
	{
		Environment.SetEnvironmentVariable("LC_ALL", language);
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", dataDir);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		typeof(ManageInAppPurchase).GetField("refundAlertAlreadyShown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		lock (Replies) Replies.Clear();
		lock (Requests) Requests.Clear();
		Scenes.ServerUrl = server ? serverUrl : "http://127.0.0.1:9";
		UnityEngine.Screen.width = 960;
		UnityEngine.Screen.height = 640;
	}

	public static void Reply(string path, string body) { lock (Replies) Replies[path] = Encoding.UTF8.GetBytes(body.Replace("$BASE", serverUrl)); }
	public static bool Requested(string start) { lock (Requests) return Requests.Any(r => r.StartsWith(start)); }

	/// <summary>Starts the game as the player does and waits for the menu.</summary>
	public World Start()
	{
		Host.Start();
		RunUntil(() => Application.loadedLevel == Scenes.MenuLevel);
		Run(0.2f);
		return this;
	}

	/// <summary>A new launch of the game on the same device: the world is rebuilt, PlayerPrefs and files stay.</summary>
	public World Restart()
	{
		Engine.Reset();
		return Start();
	}

	/// <summary>Plays from the menu into the game, past its loading screen.</summary>
	public World StartGame()
	{
		PlayerPrefs.SetInt(Menu.TUTORIAL_ALREADY_DISPLAYED, 1);
		Start();
		Tap("PlayButton");
		RunUntil(() => Application.loadedLevel == Scenes.GameLevel);
		Run(0.5f);
		if (LoadingScreen.manager) Tap("SkipButton");
		return this;
	}

	// Frames run faster than real time; a short sleep lets the server's replies come in.
	public void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Engine.frameStep)
		{
			Engine.Frame();
			Thread.Sleep(1);
		}
	}

	public void RunUntil(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds && !done(); t += Engine.frameStep)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
		Assert.True(done(), "timed out");
	}

	public void Tap(string name, int n = 1)
	{
		Host.Tap(name, n);
		Run(0.1f);
	}

	public string Screen { get { return Host.Describe(); } }

	public void Dispose()
	{
		Exception[] errors = Engine.Exceptions.ToArray();
		Engine.Reset();
		Assert.Empty(errors);
	}

	// Cards in a short notation: value 23456789TJQKA or X for the joker, suit c d h s.
	public static Card.LOGCARD LogCard(string code)
	{
		return new Card.LOGCARD
		{
			value = code == "X" ? Card.CARDVALUE.joker : (Card.CARDVALUE)"23456789TJQKA".IndexOf(code[0]),
			color = code == "X" ? Card.CARDCOLOR.pique : (Card.CARDCOLOR)"cdhs".IndexOf(code[1]),
			state = Card.STATE.nothold,
		};
	}

	/// <summary>Puts these cards in the hand, all held, as after the first deal.</summary>
	public static void HoldHand(string hand)
	{
		string[] codes = hand.Split(' ');
		for (int i = 0; i < 5; i++)
		{
			Card card = CardsManager.manager.listDrawnCards[i];
			card.logCard = LogCard(codes[i]);
			card.logCard.state = Card.STATE.hold;
			card.SetCardMaterial();
			card.SetHold();
		}
	}

	/// <summary>Deals, wins a flush (gain 7 at bet 1) and doubles it: the battle's cards, the face-up one last.</summary>
	public Card[] DoubleAFlush()
	{
		Tap("DealButton");
		Run(0.5f);
		HoldHand("2h 5h 9h Jh Kh");
		Tap("DealButton");
		Run(1);
		Tap("DoubleButton");
		return GameObject.Find("BattlePopup").GetComponentsInChildren<Card>();
	}

	public static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	public static T Field<T>(object target, string field)
	{
		return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
