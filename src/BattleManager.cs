/*
 * Runs a double-or-nothing card round from a 52-card reference deck. Each deal shows one card face
 * up and four face down, and the player flips one hidden card hoping it ranks higher. Card clicks
 * reach this class through UIButton method names set in InitBattle, are accepted only in the
 * waitCard step, and start ReturnChosenCard. A win doubles initGain and waits for double or
 * collect, a tie redeals, and a loss reports zero to GameManager and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleManager : MonoBehaviour 
{
	/// <summary>
	/// Gates input: animation blocks clicks during a flip, waitCard accepts a hidden-card pick,
	/// waitChoice follows a win.
	/// </summary>
	private enum STEP
	{
		animation = 0,
		waitCard = 1,
		waitChoice = 2
	}
	private STEP step;	

	/// <summary>
	/// Full deck built once in Start; each deal copies it into listSabotLogCards and draws from the
	/// copy, but the copy shares the same LOGCARD objects, so state written during a deal lands on
	/// these entries.
	/// </summary>
	private List<Card.LOGCARD> listRefLogCards = new List<Card.LOGCARD>();
	private List<Card.LOGCARD> listSabotLogCards = new List<Card.LOGCARD>();
	private List<Card> listHiddenCards = new List<Card>();
	private Card visibleCard;

	public GameObject cardGOPrefab;
	public float spaceBetweenCards;

	public GameObject buttonNoThanks;
	public GameObject buttonDouble;
	/// <summary>
	/// Stake for the round; not assigned in this class, doubled on each win and paid out by
	/// CollectButtonHasBeenHit.
	/// </summary>
	[HideInInspector]public int initGain;
	/// <summary>
	/// Once nDoubles reaches this count, win and collect also send the after-N-double events.
	/// </summary>
	public int nDoublesSendMessage;
	private int nDoubles = 0;

	public GameObject msgGOPrefab;
	private GameObject msgGO;

	/// <summary>
	/// Replaces any current message with a new one parented here, 7 units above the prefab's local
	/// Y and at Z -1.
	/// </summary>
	public void DisplayMessage(string text)
	{
		if(msgGO)
		{
			Destroy(msgGO);
		}
		msgGO = Instantiate(msgGOPrefab) as GameObject;
		msgGO.transform.parent = transform;
		msgGO.transform.localPosition = new Vector3(msgGO.transform.localPosition.x,msgGO.transform.localPosition.y + 7 ,-1);
		msgGO.GetComponentInChildren<SpriteText>().Text = text;
	}

	private void DestroyMessage()
	{
		if(msgGO)
		{
			Destroy(msgGO);
		}
	}

	private void InitBattle()
	{
		// Fresh draw pile per deal; drawn cards are removed below, so no card appears twice in one
		// deal.
		listSabotLogCards = new List<Card.LOGCARD>(listRefLogCards);

		if(listHiddenCards.Count > 0)
		{
			foreach(Card card in listHiddenCards)
			{
				Destroy(card.transform.parent.gameObject);
			}
		}
		listHiddenCards.Clear();
		if(visibleCard)
		{
			Destroy(visibleCard.transform.parent.gameObject);
		}

		//4 hidden card
		float cardScaleFactor = 0.9f;
		Card.LOGCARD logCard;
		float halfWayPosX=0f;
		for(int i = 0 ;i < 4;i++)
		{
			int logCardIndex = UnityEngine.Random.Range(0,listSabotLogCards.Count);
			logCard = listSabotLogCards[logCardIndex];

			GameObject go = Instantiate(cardGOPrefab) as GameObject;
			go.transform.localScale *= cardScaleFactor;
			// Needs the prefab to hold at least two MeshRenderers; the second one's X scale, times
			// the same factor, is taken as card width.
			float cardWidth = go.GetComponentsInChildren<MeshRenderer>()[1].transform.localScale.x  * cardScaleFactor;
			float trayWidth = cardWidth * 5 + 5*spaceBetweenCards;
			// Five-slot layout: with width 1 and spacing 0.1 the tray is 5.5, the face-up card
			// sits at -2.25, and hidden cards land at -0.85, 0.25, 1.35 and 2.45.
			halfWayPosX = - trayWidth/2 + cardWidth/2;
			go.transform.rotation = Quaternion.Euler(0f,180f,0f);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(halfWayPosX + (i+1) * cardWidth + spaceBetweenCards*(i+4),-3,-0.2f);
			Card card = go.GetComponentInChildren<Card>();
			card.logCard = logCard;
			logCard.state = Card.STATE.nothold;
			UIButton button = card.GetComponent<UIButton>();
			button.scriptWithMethodToInvoke = this;
			// Wires each click by name to CardHasBeenHit1 to CardHasBeenHit4, matching index i in
			// listHiddenCards.
			button.methodToInvoke = "CardHasBeenHit" + (i+1).ToString();

			listHiddenCards.Add(card);
			listSabotLogCards.Remove(logCard);
		}

		//last card
		int lastLogCardIndex = UnityEngine.Random.Range(0,listSabotLogCards.Count);
		logCard = listSabotLogCards[lastLogCardIndex];
		GameObject lastGo = Instantiate(cardGOPrefab) as GameObject;
		lastGo.transform.localScale *= cardScaleFactor;
		lastGo.transform.rotation = Quaternion.Euler(0f,0f,0f);
		lastGo.transform.parent = transform;
		lastGo.transform.localPosition = new Vector3(halfWayPosX,-3,-0.2f);
		visibleCard = lastGo.GetComponentInChildren<Card>();
		visibleCard.logCard = logCard;
		logCard.state = Card.STATE.nothold;
		UIButton lastButton = visibleCard.GetComponent<UIButton>();
		lastButton.scriptWithMethodToInvoke = null;
		lastButton.methodToInvoke = string.Empty;

		listSabotLogCards.Remove(logCard);

		buttonNoThanks.SetActive(true);
		DisplayMessage(LANG.manager ? LANG.TEXT("FIND_HIGHER_CARD") : "Trouvez une plus haute carte");
	}

	private void Start () 
	{
		//fill the ref list
		listRefLogCards.Clear();
		// Adds 4 colours times 13 values, deux through As; joker is never added, so compared ranks
		// run 0 to 12.
		for(int color = 0; color < 4; ++color)
		{
			for(int value = 0; value < 13; ++value)
			{
				Card.LOGCARD logCard = new Card.LOGCARD();
				logCard.color = (Card.CARDCOLOR)color;
				logCard.value = (Card.CARDVALUE)value;
				logCard.state = Card.STATE.nothold;

				listRefLogCards.Add(logCard);
			}
		}

		//init the first battle
		InitBattle();

		// Hides both buttons after InitBattle showed No Thanks, so the first pick offers no
		// collect option.
		buttonNoThanks.SetActive(false);
		buttonDouble.SetActive(false);

		step = STEP.waitCard;
	}

	private void CollectButtonHasBeenHit()
	{
		// Destroy takes effect at frame end, so the event calls after it still run.
		CreditsManager.manager.credits += initGain;
		GameManager.manager.BattleEnded(initGain);
		Destroy(gameObject);
		if(nDoubles >= nDoublesSendMessage)
		{
			HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_COLLECT_AFTER_N_DOUBLE,Time.time,string.Empty,string.Empty);
		}
		HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_COLLECT,Time.time,string.Empty,string.Empty);
	}

	private void DoubleButtonHasBeenHit()
	{
		HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_DOUBLE,Time.time,string.Empty,string.Empty);

		// Redeals with the doubled initGain kept; nDoubles counts how often the player chose to
		// double.
		InitBattle();

		buttonDouble.SetActive(false);
		buttonNoThanks.SetActive(false);

		nDoubles++;
		step = STEP.waitCard;
	}

	private IEnumerator ReturnChosenCard(Card chosenCard)
	{
		float duration = 0.25f;
		float elapsedTime = 0;
		// Turns the card from 180 to 360 degrees over 0.25 s; the last frame can stop short, so
		// the rotation is then set exactly to 0, the same face-up pose.
		while(elapsedTime < duration)
		{
			chosenCard.transform.parent.rotation = Quaternion.Euler(0f,180f + elapsedTime / duration * 180,0f);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		chosenCard.transform.parent.rotation = Quaternion.Euler(0f,0f,0f);


		// Compares value only; colour is ignored.
		if(chosenCard.logCard.value > visibleCard.logCard.value)
		{
			DisplayMessage(LANG.manager ? LANG.TEXT("CONGRATULATIONS") : "Congratulations !");
			if(nDoubles >= nDoublesSendMessage)
			{
				HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_WIN_AFTER_N_DOUBLE,Time.time,string.Empty,string.Empty);
			}
			HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_WIN,Time.time,string.Empty,string.Empty);

			yield return new WaitForSeconds(1.5f);
			// Example: initGain 10 becomes 20, and the message offers 40, what one more win would
			// bring.
			initGain *= 2;
			buttonDouble.SetActive(true);
			buttonNoThanks.SetActive(true);

			step = STEP.waitChoice;
			DisplayMessage((LANG.manager ? LANG.TEXT("DOUBLE_TO_WIN") : "Double pour gagner") + " " + (initGain*2));
		}
		else if(chosenCard.logCard.value == visibleCard.logCard.value)
		{
			DisplayMessage(LANG.manager ? LANG.TEXT("EQUAL_PLAY_AGAIN") : "Egalité, joue encore");
			yield return new WaitForSeconds(1.5f);
			DestroyMessage();
			InitBattle();

			buttonNoThanks.gameObject.SetActive(false);
			buttonDouble.gameObject.SetActive(false);
			step = STEP.waitCard;
		}
		else
		{
			DisplayMessage(LANG.manager ? LANG.TEXT("TOO_BAD") : "Dommage !");
			// deux through six counts as an easy face-up card, which sends the extra event.
			if(visibleCard.logCard.value <= Card.CARDVALUE.six)
			{
				HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_LOSE_EASY_CHALLENGE,Time.time,string.Empty,string.Empty);
			}
				
			HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.BATTLE_LOSE,Time.time,string.Empty,string.Empty);

			yield return new WaitForSeconds(1.5f);
			GameManager.manager.BattleEnded(0);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Click target for the first hidden card; the next handlers repeat it with their own list
	/// index.
	/// </summary>
	private void CardHasBeenHit1()
	{
		// Ignores clicks during a flip or after a result, so a second coroutine cannot start.
		if(step != STEP.waitCard)
		{
			return;
		}

		DestroyMessage();
		step = STEP.animation;

		buttonNoThanks.SetActive(false);
		StartCoroutine(ReturnChosenCard(listHiddenCards[0]));
	}
	private void CardHasBeenHit2()
	{
		if(step != STEP.waitCard)
		{
			return;
		}

		DestroyMessage();
		step = STEP.animation;

		buttonNoThanks.SetActive(false);
		StartCoroutine(ReturnChosenCard(listHiddenCards[1]));
	}
	private void CardHasBeenHit3()
	{
		if(step != STEP.waitCard)
		{
			return;
		}

		DestroyMessage();
		step = STEP.animation;

		buttonNoThanks.SetActive(false);
		StartCoroutine(ReturnChosenCard(listHiddenCards[2]));
	}
	private void CardHasBeenHit4()
	{
		if(step != STEP.waitCard)
		{
			return;
		}

		DestroyMessage();
		step = STEP.animation;

		buttonNoThanks.SetActive(false);
		StartCoroutine(ReturnChosenCard(listHiddenCards[3]));
	}
	private void CardHasBeenHit5()
	{
		if(step != STEP.waitCard)
		{
			return;
		}

		DestroyMessage();
		step = STEP.animation;

		buttonNoThanks.SetActive(false);
		StartCoroutine(ReturnChosenCard(listHiddenCards[4]));
	}
}
