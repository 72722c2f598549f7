/*
 * Runs a video-poker round. InitGame builds a 53-card reference deck (52 cards plus one joker) and
 * draws five cards face down. The Deal button then drives the step stored in
 * GameManager.manager.step through the first deal, hold/cancel, the redraw, and then collect,
 * double or a new deal. After each deal AnalyzeDeal counts values and suits, picks the best hand
 * from the top down and holds cards automatically; its result drives buttons, payout messages and
 * hostess events. The bet index and bet totals persist in PlayerPrefs, and credits live in
 * CreditsManager. InitGame must run before any deal, because it sets cameraGUI, both decks and the
 * cached label sizes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardsManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake by the first instance; the other managers and the message
    /// button reach this object through it.
    /// </summary>
    public static CardsManager manager;

    /// <summary>
    /// Read by PrepareOperationalRefCards: 0.95 or more leaves the draw pool whole, 0.75 up to 0.95
    /// removes two random values, and below 0.75 removes three.
    /// </summary>
    public float refundRate;

    Camera cameraGUI;
    public float centerCardsYOffset;
    public float distFromSide;
    public float radiusCards;
    public float angleCards;

    public GameObject cardGOPrefab;
    public float spaceBetweenCards;

    public enum HAND { none, kingsOrBetter, twoPairs, threeOfAKind, straight, flush, fullHouse, fourOfAKind, straightFlush, jokerRoyalFlush, fiveOfAKind, naturalRoyalFlush };
    /// <summary>
    /// Hand found after the redraw in DealCoroutine. CollectButtonHasBeenHit and
    /// DoubleButtonHasBeenHit read it later to compute the payout, so it must stay untouched until
    /// one of them runs.
    /// </summary>
    HAND hand;

    /// <summary>
    /// Inspector row for one hand: its payout multiplier, its localized name, and a sample string
    /// used to size its label. Awake copies the rows into dicoHandsInfo.
    /// </summary>
    [System.Serializable]
    public class HANDINFO
    {
        public HAND hand;
        public int gainRate;
        public string langName;
        public string stringValueForMaxLabelWidth = "100";
    }

    public List<HANDINFO> listHandsInfo = new List<HANDINFO>();
    Dictionary<HAND, HANDINFO> dicoHandsInfo = new Dictionary<HAND, HANDINFO>();

    public UIButton buttonBank;
    public SpriteText sprTxtBank;
    public GameObject buttonDeal;
    public GameObject buttonCollect;
    public GameObject buttonDouble;
    public UIButton buttonBetValue;
    public SpriteText sprTxtBetValue;

    /// <summary>
    /// Full 53-card reference deck filled once in InitGame. It is only copied from, never drawn
    /// from directly.
    /// </summary>
    List<Card.LOGCARD> listRefLogCards = new List<Card.LOGCARD>();

    /// <summary>
    /// Current draw pool. PrepareOperationalRefCards rebuilds it from the reference deck, drawing
    /// removes entries, and DealCoroutine returns replaced cards to it.
    /// </summary>
    [HideInInspector]
    public List<Card.LOGCARD> listOpRefLogCards = new List<Card.LOGCARD>();

    /// <summary>
    /// The five on-screen cards, in fan order. Their logCard is swapped on each draw while the
    /// GameObjects are reused.
    /// </summary>
    [HideInInspector]
    public List<Card> listDrawnCards = new List<Card>();

    /// <summary>
    /// Bet steps selected by betValueIndex. SetBetValueAccordingToCredits needs them in ascending
    /// order.
    /// </summary>
    int[] betValues = new int[] { 1, 2, 5, 10, 25, 50, 100, 250, 500, 1000, 10000 };

    public GameObject msgGOPrefab;
    /// <summary>
    /// The single message currently shown. DisplayMessage and DestroyMessage replace or remove it.
    /// </summary>
    GameObject msgGO;
    public GameObject gainPrefab;
    public GameObject extraDealButtonPrefab;

    #region GameData

    /// <summary>
    /// The number of games since the game started.
    /// </summary>
    int nGames;

    /// <summary>
    /// The first hand (before deal)
    /// </summary>
    HAND hand1;

    /// <summary>
    /// Count the number of wins in a row
    /// </summary>
    int nWinsInARow;

    /// <summary>
    /// Label size and scale captured in InitGame. SetBankMoney and SetBetValueText restore them
    /// before shrinking text that is too wide.
    /// </summary>
    Vector3 originalSprTxtBankLocalScale;
    float originalSprTxtBankCharacterSize;
    /// <summary>
    /// Width of "999999" for the bank label (and of "20" for the bet label). Any wider text is
    /// scaled down to fit this width.
    /// </summary>
    float sprTxtBankWidthForMaxValue;

    Vector3 originalSprTxtBetValueLocalScale;
    float originalSprTxtBetValueCharacterSize;
    float sprTxtBetValueWidthForMaxValue;

    /// <summary>
    /// Running total of credits wagered, stored in PlayerPrefs. It is created as 0 on first read
    /// and increased by DealButtonHasBeenHit on each paid deal.
    /// </summary>
    public int creditsBet
    {
        get
        {
            if (!PlayerPrefs.HasKey("CREDITS_BET"))
            {
                PlayerPrefs.SetInt("CREDITS_BET", 0);
            }
            return PlayerPrefs.GetInt("CREDITS_BET");
        }
        set
        {
            PlayerPrefs.SetInt("CREDITS_BET", value);
        }
    }

    /// <summary>
    /// Running total of credits won through Collect, kept in PlayerPrefs and read by creditsRate.
    /// </summary>
    public int creditsGained
    {
        get
        {
            if (!PlayerPrefs.HasKey("CREDITS_GAINED"))
            {
                PlayerPrefs.SetInt("CREDITS_GAINED", 0);
            }
            return PlayerPrefs.GetInt("CREDITS_CREDITS_GAINED");
        }
        set
        {
            PlayerPrefs.SetInt("CREDITS_CREDITS_GAINED", value);
        }
    }
    /// <summary>
    /// Return ratio of credits won to credits bet, or 1 before anything is bet. Example: bet 200
    /// and gained 150 gives 0.75.
    /// </summary>
    public float creditsRate

    {
        get
        {
            int b = creditsBet;
            int g = creditsGained;
            if (b == 0) return 1;
            return (float)g / (float)b;
        }
    }

    #endregion

    #region Getter

    /// <summary>
    /// The three getters look up dicoHandsInfo, so a hand with no row in listHandsInfo throws
    /// KeyNotFoundException.
    /// </summary>
    public string GetHandStringValueForMaxLabelWidth(HAND hand)
    {
        return dicoHandsInfo[hand].stringValueForMaxLabelWidth;
    }

    public int GetHandGainRate(HAND hand)
    {
        return dicoHandsInfo[hand].gainRate;
    }

    public string GetHandLangName(HAND hand)
    {
        return dicoHandsInfo[hand].langName;
    }

    #endregion

    #region MonoBehLike

    /// <summary>
    /// Builds the hand lookup table. Dictionary.Add throws if two rows in listHandsInfo share the
    /// same hand.
    /// </summary>
    void Awake()
    {
        if (!manager) manager = this;
        foreach (var item in listHandsInfo)
        {
            dicoHandsInfo.Add(item.hand, item);
        }
    }

    #endregion

    #region Animations

    /// <summary>
    /// Spawns a gain prefab and writes "+gain" into its SpriteText, for example "+50".
    /// </summary>
    public void AnimateGain(int gain)
    {
        GameObject go = Instantiate(gainPrefab) as GameObject;
        go.GetComponent<SpriteText>().Text = "+" + gain.ToString();
    }

    #endregion

    #region DisplayMessage

    /// <summary>
    /// Only one message is kept: any previous one is destroyed first. The message is parented to
    /// the GUI camera, so cameraGUI must already be set by InitGame.
    /// </summary>
    public void DisplayMessage(string text, bool clickable)
    {
        if (msgGO) Destroy(msgGO);
        msgGO = Instantiate(msgGOPrefab) as GameObject;
        msgGO.transform.parent = cameraGUI.transform;
        msgGO.GetComponentInChildren<SpriteText>().Text = text;
        // A clickable message gets its own button. That button calls DealButtonHasBeenHit by name,
        // so renaming the method breaks the button.
        if (clickable)
        {
            GameObject g = Instantiate(extraDealButtonPrefab) as GameObject;
            g.transform.parent = msgGO.transform;
            g.transform.localPosition = Vector3.zero;
            UIButton uib = g.GetComponent<UIButton>();
            uib.scriptWithMethodToInvoke = this;
            uib.methodToInvoke = "DealButtonHasBeenHit";
        }
    }

    void DestroyMessage()
    {
        if (msgGO) Destroy(msgGO);
    }

    #endregion

    #region DealAndBet

    /// <summary>
    /// Analyzes the deal and checks, from the best hand down, if winning hands are present
    /// </summary>
    CardsManager.HAND AnalyzeDeal(out List<Card> listHoldCards)
    {
        // Counts each value (13 slots) and each suit (4 slots) without the joker, then tests hands
        // from best to worst, so the first test that passes wins. The deck holds one joker, so at
        // least four cards are counted.
        CardsManager.HAND hand = CardsManager.HAND.none;
        bool joker = false;

        int[] tabNValues = new int[13];
        int[] tabNColors = new int[4];

        for (int i = 0; i < tabNValues.Length; i++) tabNValues[i] = 0;
        for (int i = 0; i < tabNColors.Length; i++) tabNColors[i] = 0;

        string s = string.Empty;
        // The joker is only flagged here. Each Cards* test lowers its count threshold by one when
        // the flag is set, so the joker acts as a wildcard.
        foreach (var item in listDrawnCards)
        {
            if (item.logCard.value == Card.CARDVALUE.joker) joker = true;
            else
            {
                tabNValues[(int)item.logCard.value]++;
                tabNColors[(int)item.logCard.color]++;
            }
            s += "couleur = " + item.logCard.color + "    valeur = " + item.logCard.value + "     valeurINT = " + (int)item.logCard.value + "\n";
        }

        s += "JOKER: " + (joker ? "YES" : "NO") + "\n";
        for (int i = 0; i < tabNValues.Length; i++) s += tabNValues[i] + "\t";
        s += "                ";
        for (int i = 0; i < tabNColors.Length; i++) s += tabNColors[i] + "\t";

        // Debug dump of each card plus the value and suit counts.
        Debug.Log(s);

        // Example: joker with 7,7,7,7 fails the first test (no joker allowed) and matches
        // fiveOfAKind. A natural royal is only checked when there is no joker, so a joker royal
        // falls to the next-but-one test.
        if (!joker && CardsFlush(joker, ref tabNColors) && CardsRoyal(joker, ref tabNValues)) hand = HAND.naturalRoyalFlush;

        else if (joker && CardsFiveOfAKind(joker, ref tabNValues)) hand = HAND.fiveOfAKind;

        else if (joker && CardsRoyal(joker, ref tabNValues) && CardsFlush(joker, ref tabNColors)) hand = HAND.jokerRoyalFlush;

        else if (CardsFlush(joker, ref tabNColors) && CardsStraight(joker, ref tabNValues)) hand = HAND.straightFlush;

        else if (CardsFourOfAKind(joker, ref tabNValues)) hand = HAND.fourOfAKind;

        else if (CardsFullHouse(joker, ref tabNValues)) hand = HAND.fullHouse;

        else if (CardsFlush(joker, ref tabNColors)) hand = HAND.flush;

        else if (CardsStraight(joker, ref tabNValues)) hand = HAND.straight;

        else if (CardsThreeOfAKind(joker, ref tabNValues)) hand = HAND.threeOfAKind;

        else if (CardsTwoPairs(joker, ref tabNValues)) hand = HAND.twoPairs;

        else if (CardsKingsOrBetter(joker, ref tabNValues)) hand = HAND.kingsOrBetter;

        else hand = HAND.none;

        // The hold choice depends on the hand found, and it reuses the same count arrays.
        listHoldCards = DetermineHoldCards(hand, ref listDrawnCards, ref tabNValues, ref tabNColors, joker);

        return hand;
    }

    /// <summary>
    /// A flush needs five of one suit, or four of one suit when the joker fills the fifth slot.
    /// </summary>
    bool CardsFlush(bool joker, ref int[] tabNColors)
    {
        for (int i = 0; i < tabNColors.Length; i++)
            if (tabNColors[i] == (joker ? 4 : 5)) return true;
        return false;
    }

    /// <summary>
    /// With the joker, the four real values must be distinct, the lowest must be index 8 or higher
    /// (ten or above), and the spread must be at most 4. Example: 10, J, K, A are indices 8, 9, 11,
    /// 12, a spread of 4, so the joker fills the queen.
    /// </summary>
    bool CardsRoyal(bool joker, ref int[] tabNValues)
    {
        if (joker)
        {
            int minValueIndex = 0;
            while (tabNValues[minValueIndex] == 0) minValueIndex++;
            int maxValueIndex = tabNValues.Length - 1;
            while (tabNValues[maxValueIndex] == 0) maxValueIndex--;
            // Spread check before the ten-or-above check. Both must pass for the joker branch to
            // return true.
            if (maxValueIndex - minValueIndex > 4) return false;
            if (minValueIndex < 8) return false; // under 10
            for (int i = minValueIndex; i <= maxValueIndex; i++)
                if (tabNValues[i] >= 2) return false;
            return true;
        }
        else
        {
            // Without the joker, every index from 8 to 12 needs at least one card, which means
            // exactly ten through ace.
            for (int i = 12; i >= 8; i--)
                if (tabNValues[i] < 1) return false;
            return true;
        }
    }

    /// <summary>
    /// Tests a straight twice: once with the ace high at index 12, then once with the ace moved low
    /// in a copied array.
    /// </summary>
    bool CardsStraight(bool joker, ref int[] tabNValues)
    {
        // Shifts every value up one slot and puts the ace in slot 0, dropping nothing but the
        // ace's high slot. Example: A,2,3,4,5 occupies indices 0 to 4 here, a spread of 4.
        int[] tabNValuesBis = new int[tabNValues.Length];
        for (int i = 0; i < tabNValues.Length - 1; i++) tabNValuesBis[i + 1] = tabNValues[i];
        tabNValuesBis[0] = tabNValues[12];

        // The low-ace pass only makes sense when an ace is present, so this flag gates the second
        // try.
        bool asNatural = (tabNValues[12] > 0);

        // try natural
        int minValueIndex = 0;
        while (tabNValues[minValueIndex] == 0) minValueIndex++;
        int maxValueIndex = tabNValues.Length - 1;
        while (tabNValues[maxValueIndex] == 0) maxValueIndex--;
        // The spread limit is 4 in both cases. With the joker, four distinct values spread over at
        // most 4 leave one gap for the joker to fill, and a contiguous run of four lets it extend
        // either end.
        bool naturalStraight = maxValueIndex - minValueIndex <= (joker ? 4 : 4);
        if (naturalStraight)
        {
            for (int i = minValueIndex; i <= maxValueIndex; i++)
                if (tabNValues[i] >= 2) { naturalStraight = false; break; }
        }
        if (naturalStraight) return true;

        Debug.Log("SECOND TRY");

        // Example: A,2,3,4,5 fails the first pass (spread 12) and passes here after the ace is
        // moved to slot 0.
        if (!asNatural) return false;
        minValueIndex = 0;
        while (tabNValuesBis[minValueIndex] == 0) minValueIndex++;
        maxValueIndex = tabNValuesBis.Length - 1;
        while (tabNValuesBis[maxValueIndex] == 0) maxValueIndex--;
        if (maxValueIndex - minValueIndex > (joker ? 4 : 4)) return false;
        for (int i = minValueIndex; i <= maxValueIndex; i++)
            if (tabNValuesBis[i] >= 2) return false;
        return true;
    }

    /// <summary>
    /// Five of a kind needs four real cards of one value plus the joker.
    /// </summary>
    bool CardsFiveOfAKind(bool joker, ref int[] tabNValues)
    {
        for (int i = 0; i < tabNValues.Length; i++)
            if (tabNValues[i] == 4 && joker) return true;
        return false;
    }

    /// <summary>
    /// Four of a kind is four real cards of one value, or three plus the joker.
    /// </summary>
    bool CardsFourOfAKind(bool joker, ref int[] tabNValues)
    {
        for (int i = 0; i < tabNValues.Length; i++)
            if (tabNValues[i] == (joker ? 3 : 4)) return true;
        return false;
    }

    /// <summary>
    /// Uses &gt;= so that four of a kind would also pass, but it runs later in AnalyzeDeal, where
    /// only lower hands remain.
    /// </summary>
    bool CardsThreeOfAKind(bool joker, ref int[] tabNValues)
    {
        for (int i = 0; i < tabNValues.Length; i++)
            if (tabNValues[i] >= (joker ? 2 : 3)) return true;
        return false;
    }

    /// <summary>
    /// With the joker: two pairs plus the joker, or a triple plus any other card. Example: 5,5,9,9
    /// with the joker gives a full house of 5s over 9s or 9s over 5s.
    /// </summary>
    bool CardsFullHouse(bool joker, ref int[] tabNValues)
    {
        if (joker)
        {
            int indexPair = -1;
            int indexPairOrTriplet = -1;
            for (int i = 0; i < tabNValues.Length; i++)
            {
                if (tabNValues[i] >= 2) { indexPair = i; break; }
            }
            if (indexPair == -1) return false;
            for (int i = 0; i < tabNValues.Length; i++)
            {
                if (i == indexPair) continue;
                // If the first group found is already a triple, any second real card completes the
                // hand with the joker; otherwise a second pair is needed.
                if (tabNValues[i] >= (tabNValues[indexPair] == 3 ? 1 : 2)) { indexPairOrTriplet = i; break; }
            }
            if (indexPairOrTriplet == -1) return false;
            return true;
        }
        else
        {
            // Without the joker, an exact triple and an exact pair of another value are required.
            int indexTriplet = -1;
            int indexPair = -1;
            for (int i = 0; i < tabNValues.Length; i++)
            {
                if (tabNValues[i] == 3) { indexTriplet = i; break; }
            }
            if (indexTriplet == -1) return false;
            for (int i = 0; i < tabNValues.Length; i++)
            {
                if (i == indexTriplet) continue;
                if (tabNValues[i] == 2) { indexPair = i; break; }
            }
            if (indexPair == -1) return false;
            return true;
        }
    }

    /// <summary>
    /// Needs an exact pair first. The second group is another exact pair, or with the joker a
    /// single card that the joker pairs.
    /// </summary>
    bool CardsTwoPairs(bool joker, ref int[] tabNValues)
    {
        int indexPair = -1;
        for (int i = 0; i < tabNValues.Length; i++)
        {
            if (tabNValues[i] == 2) { indexPair = i; break; }
        }
        if (indexPair == -1) return false;
        int indexPair2 = -1;
        for (int i = 0; i < tabNValues.Length; i++)
        {
            if (i == indexPair) continue;
            if (tabNValues[i] == (joker ? 1 : 2)) { indexPair2 = i; break; }
        }
        if (indexPair2 == -1) return false;
        return true;
    }

    /// <summary>
    /// Needs a pair of kings (index 11) or aces (index 12). With the joker, a single king or ace is
    /// enough.
    /// </summary>
    bool CardsKingsOrBetter(bool joker, ref int[] tabNValues)
    {
        if (tabNValues[11] >= (joker ? 1 : 2)) return true;// KING
        if (tabNValues[12] >= (joker ? 1 : 2)) return true;// ACE
        return false;
    }

    #endregion

    #region HoldCards

    /// <summary>
    /// Returns every card of the given value, in hand order. For example, searching the joker value
    /// returns a list of zero or one card.
    /// </summary>
    List<Card> FindCardsOfValue(List<Card> listCards, Card.CARDVALUE value)
    {
        var card = listCards.Where(item => item.logCard.value == value);
        if (card == null) return new List<Card>();
        else return card.ToList();
    }

    /// <summary>
    /// Returns the highest-valued card not already in listNotIn, or null when every card is
    /// excluded.
    /// </summary>
    Card FindCardNotInList(List<Card> listCards, ref List<Card> listNotIn)
    {
        var card = listCards.OrderByDescending(item => item.logCard.value);
        if (card == null) return null;
        foreach (var innerCard in card)
        {
            if (!listNotIn.Contains(innerCard)) return innerCard;
        }
        return null;
    }

    /// <summary>
    /// Index of the first count that is at least the given value, or -1 when none qualifies.
    /// </summary>
    int FindIndexGreaterOrEqual(ref int[] tab, int value)
    {
        int index = -1;
        for (int i = 0; i < tab.Length; i++)
        {
            if (tab[i] >= value) { index = i; break; }
        }
        return index;
    }

    /// <summary>
    /// Same scan, but it skips the slot at indexDiff so a second group can be found after the
    /// first.
    /// </summary>
    int FindIndexGreaterOrEqualDiffFrom(ref int[] tab, int value, int indexDiff)
    {
        int index = -1;
        for (int i = 0; i < tab.Length; i++)
        {
            if (i == indexDiff) continue;
            if (tab[i] >= value) { index = i; break; }
        }
        return index;
    }

    /// <summary>
    /// Chooses the cards to pre-hold after a deal. Hands that use all five cards hold everything,
    /// and group hands hold only the group plus the joker.
    /// </summary>
    List<Card> DetermineHoldCards(HAND hand, ref List<Card> listDrawnCards, ref int[] tabNValues, ref int[] tabNColors, bool joker)
    {
        List<Card> listHoldCards = new List<Card>();
        switch (hand)
        {
            case HAND.none:
                // With no hand, only the joker (if dealt) is held.
                if (joker) listHoldCards = FindCardsOfValue(listDrawnCards, Card.CARDVALUE.joker);
                break;
            case HAND.straight:
            case HAND.flush:
            case HAND.fullHouse:
            case HAND.straightFlush:
            case HAND.jokerRoyalFlush:
            case HAND.fiveOfAKind:
            // Returns a copy so callers cannot change listDrawnCards through the hold list.
            case HAND.naturalRoyalFlush: return new List<Card>(listDrawnCards);
            case HAND.fourOfAKind:
                // A threshold of 3 matches both the four real cards and the joker case of three
                // plus the joker.
                int value = FindIndexGreaterOrEqual(ref tabNValues, 3);
                listHoldCards = FindCardsOfValue(listDrawnCards, (Card.CARDVALUE)value);
                if (joker) listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, Card.CARDVALUE.joker));
                break;
            case HAND.threeOfAKind:
                // A threshold of 2 covers both an exact triple and a pair plus the joker.
                int value2 = FindIndexGreaterOrEqual(ref tabNValues, 2);
                listHoldCards = FindCardsOfValue(listDrawnCards, (Card.CARDVALUE)value2);
                if (joker) listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, Card.CARDVALUE.joker));
                break;
            case HAND.twoPairs:
                // Without the joker, these are the two pairs. The second search skips the first
                // value so that the same pair is not added twice.
                int value3 = FindIndexGreaterOrEqual(ref tabNValues, 2);
                listHoldCards = FindCardsOfValue(listDrawnCards, (Card.CARDVALUE)value3);
                int value4 = FindIndexGreaterOrEqualDiffFrom(ref tabNValues, 2, value3);
                listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, (Card.CARDVALUE)value4));
                break;
            case HAND.kingsOrBetter:
                if (joker) listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, Card.CARDVALUE.joker));
                // Holds the joker (if any), then either the aces or the kings. Ties go to aces,
                // because A >= K picks aces when both counts are equal.
                if (tabNValues[12] >= tabNValues[11]) listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, Card.CARDVALUE.As));
                else listHoldCards.AddRange(FindCardsOfValue(listDrawnCards, Card.CARDVALUE.roi));
                break;
        }
        return listHoldCards;
    }
    #endregion

    #region Deal

    /// <summary>
    /// Debug path: charges one credit, counts the game and goes straight to the redraw coroutine,
    /// with no bet handling or UI.
    /// </summary>
    void DealTest()
    {
        GameManager.manager.step = GameManager.STEP.animation;
        Debug.Log("nGames: " + nGames + "    money: " + CreditsManager.manager.credits);
        CreditsManager.manager.credits--;
        nGames++;
        StartCoroutine(DealCoroutine());
    }

    /// <summary>
    /// Reveals the five cards dealt in InitGame (or left from a previous round) by turning them
    /// from 180° to 360° over 0.25 s. No new cards are drawn here.
    /// </summary>
    IEnumerator DealFirstCoroutine()
    {
        float elapsedTime = 0.0f;
        float duration = 0.250f;
        // The angle is tied to elapsed time, so the last frame can stop short. The loop below
        // snaps every card to 0°.
        while (elapsedTime < duration)
        {
            foreach (var drawnCard in listDrawnCards)
                drawnCard.transform.localEulerAngles = new Vector3(0, 180 + (elapsedTime / duration) * 180.0f, 0);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        foreach (var drawnCard in listDrawnCards)
            drawnCard.transform.localEulerAngles = new Vector3(0, 0, 0);

        // The step is set before analysis, so pressing Deal next time runs the redraw in
        // DealCoroutine.
        GameManager.manager.step = GameManager.STEP.holdcancel;

        List<Card> listHoldCards;
        HAND hand = AnalyzeDeal(out listHoldCards);

        // First-deal hand, kept so DealCoroutine can detect when the redraw ends lower.
        hand1 = hand;
        if (listHoldCards != null)
            foreach (Card card in listHoldCards)
            {
                card.logCard.state = Card.STATE.hold;
                card.SetHold();
            }

        HandsPanelManager.manager.Highlight(hand);

        HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND1, Time.time);
    }

    /// <summary>
    /// New-deal path: all five cards are replaced from a freshly rebuilt pool, then analysed the
    /// same way as the first deal.
    /// </summary>
    IEnumerator DealReInitCoroutine()
    {
        // Every drawn card is listed as not held, so the Count > 0 test below passes whenever five
        // cards exist.
        List<Card> listNotHoldCards = new List<Card>();
        for (int i = 0; i < listDrawnCards.Count; i++)
        {
            listNotHoldCards.Add(listDrawnCards[i]);
        }

        if (listNotHoldCards.Count > 0)
        {
            float elapsedTime = 0.0f;
            float duration = 0.50f;
            // First half of the 0.5 s turn, 0° to 180°. The faces are swapped at the halfway
            // point, while the cards show their backs.
            while (elapsedTime < duration / 2)
            {
                foreach (var card in listNotHoldCards)
                    card.transform.localEulerAngles = new Vector3(0, (elapsedTime / duration) * 360.0f, 0);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // Rebuilds the pool from the full reference deck on each new deal, and thins it by
            // refundRate half the time. Cards removed in the previous round are therefore
            // available again.
            PrepareOperationalRefCards(Random.value < 0.5f);
            // Each new card is removed from the pool right after it is picked, so the five cards
            // are distinct.
            foreach (var card in listNotHoldCards)
            {
                Card.LOGCARD lc = listOpRefLogCards[Random.Range(0, listOpRefLogCards.Count)];
                listOpRefLogCards.Remove(lc);
                card.logCard = lc;
                card.SetCardMaterial();
            }

            // Second half of the turn, 180° to 360°. elapsedTime continues from the first loop, so
            // the rotation has no jump.
            while (elapsedTime < duration)
            {
                foreach (var card in listNotHoldCards)
                    card.transform.localEulerAngles = new Vector3(0, (elapsedTime / duration) * 360.0f, 0);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            foreach (var card in listNotHoldCards)
                card.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // Same state change and analysis as DealFirstCoroutine, after the new cards are in place.
        GameManager.manager.step = GameManager.STEP.holdcancel;

        List<Card> listHoldCards;
        HAND hand = AnalyzeDeal(out listHoldCards);

        hand1 = hand;
        if (listHoldCards != null)
            foreach (Card card in listHoldCards)
            {
                card.logCard.state = Card.STATE.hold;
                card.SetHold();
            }

        HandsPanelManager.manager.Highlight(hand);

        HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND1, Time.time);
    }

    /// <summary>
    /// True when every card except a joker has the given suit. An empty list also returns true.
    /// </summary>
    bool CardsAreAllSameColor(ref List<Card> listCards, Card.CARDCOLOR color)
    {
        foreach (Card card in listCards)
        {
            if (card.logCard.color != color && card.logCard.value != Card.CARDVALUE.joker) return false;
        }
        return true;
    }

    /// <summary>
    /// Redraw after holding. Cards that are not held are replaced, held cards are cleared back to
    /// not held, and the final hand decides between the win path and the loss path.
    /// </summary>
    IEnumerator DealCoroutine()
    {
        List<Card> listNotHoldCards = new List<Card>();
        for (int i = 0; i < listDrawnCards.Count; i++)
        {
            // Held cards keep their logCard and only lose the hold state, so their hold display is
            // updated here.
            if (listDrawnCards[i].logCard.state == Card.STATE.nothold) listNotHoldCards.Add(listDrawnCards[i]);
            else
            {
                listDrawnCards[i].logCard.state = Card.STATE.nothold;
                listDrawnCards[i].SetHold();
            }
        }

        if (listNotHoldCards.Count > 0)
        {
            float elapsedTime = 0.0f;
            float duration = 0.50f;
            while (elapsedTime < duration / 2)
            {
                foreach (var card in listNotHoldCards)
                    card.transform.localEulerAngles = new Vector3(0, (elapsedTime / duration) * 360.0f, 0);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            // All replacements are drawn before any old card goes back to the pool, so a discarded
            // card cannot come back in the same draw.
            List<Card.LOGCARD> listNewLogCards = new List<Card.LOGCARD>();
            for (int i = 0; i < listNotHoldCards.Count; i++)
            {
                listNewLogCards.Add(listOpRefLogCards[Random.Range(0, listOpRefLogCards.Count)]);
                listOpRefLogCards.Remove(listNewLogCards[listNewLogCards.Count - 1]);
            }
            // The discarded logCards are returned to the pool, so the pool stays complete for the
            // next draw.
            for (int i = 0; i < listNotHoldCards.Count; i++)
            {
                listOpRefLogCards.Add(listNotHoldCards[i].logCard);
                listNotHoldCards[i].logCard = listNewLogCards[i];
                listNotHoldCards[i].SetCardMaterial();
            }

            while (elapsedTime < duration)
            {
                foreach (var card in listNotHoldCards)
                    card.transform.localEulerAngles = new Vector3(0, (elapsedTime / duration) * 360.0f, 0);
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            foreach (var card in listNotHoldCards)
                card.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        // The result goes into the hand field rather than a local variable, because Collect and
        // Double read it later.
        List<Card> listHoldCards;
        hand = AnalyzeDeal(out listHoldCards);
        HandsPanelManager.manager.Highlight(hand);

        // The loss path below is taken only for HAND.none; any other hand counts as a win.
        if (hand != HAND.none) // WIN
        {
            nWinsInARow++;
            buttonDeal.SetActive(false);
            buttonCollect.SetActive(true);
            buttonDouble.SetActive(true);

            // Example: a gain rate of 5 at a bet of 10 gives 50, so the message offers 100 for
            // doubling.
            int gain = dicoHandsInfo[hand].gainRate * betValues[betValueIndex];
            DisplayMessage((LANG.manager ? LANG.TEXT("DOUBLE_TO_WIN") : "Double pour gagner") + " " + gain * 2, false);

            // When fewer than five cards make the hand, those cards are lifted by 0.5.
            // PositionCards(false) in Collect or the next deal puts them back.
            if (listHoldCards.Count < 5) foreach (Card card in listHoldCards) card.transform.parent.Translate(Vector3.up * 0.5f);

            if (hand >= HAND.fourOfAKind) HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_WIN_BIGHAND, Time.time);

            if (nWinsInARow >= 3) HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.SEVERAL_WINS_INAROW, Time.time);

            if (CardsAreAllSameColor(ref listHoldCards, Card.CARDCOLOR.coeur)) HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_WIN_WITH_HEARTS, Time.time);
            if (CardsAreAllSameColor(ref listHoldCards, Card.CARDCOLOR.carreau)) HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_WIN_WITH_DIAMONDS, Time.time);

            // The enum is ordered from weakest to strongest, so < means the redraw ended lower
            // than the first deal.
            if (hand < hand1) HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_INFERIOR_TO_HAND1, Time.time);
            HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_WIN, Time.time);

        }
        else
        {
            // Check if daily refund is needed
            CreditsManager.manager.ManageDailyRefund();

            // Update credits
            SetBankMoney();

            // change bet value if necessary according to credits left
            SetBetValueAccordingToCredits();

            // The loss ends the round: the streak resets and the next Deal press starts a new
            // deal.
            nWinsInARow = 0;
            GameManager.manager.step = GameManager.STEP.dealReInit;
            buttonDeal.GetComponentInChildren<SpriteText>().Text = "New\nDeal";

            // With credits left, a clickable message offers a new deal. At zero credits, the
            // message points to the bank instead and has no button.
            if (CreditsManager.manager.credits > 0)
            {
                buttonBetValue.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
                buttonBank.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
                DisplayMessage((LANG.manager ? LANG.TEXT("NO_WINNING_HAND_SORRY") : "Pas de main gagnante,désolé..."), true);
            }
            else
            {
                buttonBetValue.GetComponent<BetValueButtonAnimation>().StartAnimation(2.0f);
                buttonBank.GetComponent<BetValueButtonAnimation>().StartAnimation(2.0f);
                DisplayMessage((LANG.manager ? LANG.TEXT("BUY_MORE_CREDITS_AT_BANK") : "Achète des crédits à la banque"), false);
            }
            SetDealAndBetValueButtonAccordingToCredits();
            HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.HAND2_NOHAND, Time.time);

            // Show back button
            GameManager.manager.ShowBackButton(true);
        }
    }

    /// <summary>
    /// Index into betValues, stored in PlayerPrefs. The setter wraps it with modulo, so 11 becomes
    /// 0.
    /// </summary>
    int betValueIndex
    {
        get
        {
            if (!PlayerPrefs.HasKey("BETVALUE"))
            {
                PlayerPrefs.SetInt("BETVALUE", 0);
            }
            return PlayerPrefs.GetInt("BETVALUE");
        }
        set
        {
            PlayerPrefs.SetInt("BETVALUE", value % betValues.Length);
        }
    }

    /// <summary>
    /// Example: from index 10 (10000), the next index wraps to 0. With 30 credits at index 4 (25),
    /// the next step is 50, which exceeds the credits, so the index resets to 0.
    /// </summary>
    void IncBetValue()
    {
        betValueIndex++;
        if (betValues[betValueIndex] > CreditsManager.manager.credits) betValueIndex = 0;
    }

    /// <summary>
    /// Restores the cached size and scale before each update, so an earlier shrink does not carry
    /// over.
    /// </summary>
    void SetBetValueText()
    {
        sprTxtBetValue.characterSize = originalSprTxtBetValueCharacterSize;
        sprTxtBetValue.transform.localScale = originalSprTxtBetValueLocalScale;

        sprTxtBetValue.Text = betValues[betValueIndex].ToString();
        // Thousands are shortened: 1000 shows as "1K" and 10000 as "10K".
        if (sprTxtBetValue.Text.EndsWith("000")) sprTxtBetValue.Text = (betValues[betValueIndex] * 0.001f) + "K";
        float w = sprTxtBetValue.GetWidth(sprTxtBetValue.Text);
        // Text wider than "20" is scaled down in proportion. Example: twice that width gives half
        // the scale.
        if (w > sprTxtBetValueWidthForMaxValue)
        {
            sprTxtBetValue.transform.localScale = originalSprTxtBetValueLocalScale * (sprTxtBetValueWidthForMaxValue / w);
        }
    }

    /// <summary>
    /// Lowers the bet to the largest step the credits cover. Example: with 30 credits and a bet of
    /// 100, the scan stops at 50, where 30 &lt; 50 and 30 &gt;= 25, so it picks 25.
    /// </summary>
    public void SetBetValueAccordingToCredits()
    {
        if (CreditsManager.manager.credits < betValues[betValueIndex])
        {
            // With 0 credits, no step passes credits >= betValues[i-1], so the index stays
            // unchanged.
            for (int i = betValues.Length - 1; i >= 1; i--)
            {
                if (CreditsManager.manager.credits < betValues[i] && CreditsManager.manager.credits >= betValues[i - 1])
                {
                    betValueIndex = i - 1;
                    break;
                }
            }
        }
        SetBetValueText();
        HandsPanelManager.manager.UpdateGains(betValues[betValueIndex]);
    }

    /// <summary>
    /// Bet changes are only accepted before a deal (dealInit or dealReInit), not during a round.
    /// </summary>
    void IncBetValueButtonHasBeenHit()
    {
        if (GameManager.manager.step == GameManager.STEP.dealInit ||
            GameManager.manager.step == GameManager.STEP.dealReInit)
        {
            IncBetValue();
            SetBetValueText();
            HandsPanelManager.manager.UpdateGains(betValues[betValueIndex]);
        }
    }

    /// <summary>
    /// Overload that shows or hides both buttons unconditionally. The overload below only hides
    /// them.
    /// </summary>
    public void SetDealAndBetValueButtonAccordingToCredits(bool active)
    {
        buttonDeal.SetActive(active);
        buttonBetValue.gameObject.SetActive(active);
    }

    /// <summary>
    /// Hides Deal and the bet button when credits reach zero, and leaves them as they are
    /// otherwise.
    /// </summary>
    public void SetDealAndBetValueButtonAccordingToCredits()
    {
        if (CreditsManager.manager.credits <= 0)
        {
            buttonDeal.SetActive(false);
            buttonBetValue.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pays the win found by DealCoroutine, updates the displays and returns to the new-deal step.
    /// </summary>
    void CollectButtonHasBeenHit()
    {
        buttonDeal.SetActive(true);
        buttonCollect.SetActive(false);
        buttonDouble.SetActive(false);
        buttonBetValue.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
        buttonBank.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
        buttonDeal.GetComponentInChildren<SpriteText>().Text = "New\nDeal";

        HandsPanelManager.manager.StopHighlight();

        // Same payout as announced in DealCoroutine: gain rate times the current bet.
        int gain = dicoHandsInfo[hand].gainRate * betValues[betValueIndex];
        CreditsManager.manager.credits += gain;
        creditsGained += gain;
        AnimateGain(gain);
        SetBankMoney();

        // Puts lifted winning cards back into the fan without changing their rotation.
        PositionCards(false);

        DisplayMessage(string.Format(LANG.manager ? LANG.TEXT("CONGRATULATIONS_YOU_WON") : "Bravo blablabla {0} jetons", gain), true);

        GameManager.manager.step = GameManager.STEP.dealReInit;

        // Show back button
        GameManager.manager.ShowBackButton(true);

        HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.COLLECT, Time.time);
    }

    public void ActivateCards(bool activate)
    {
        foreach (Card card in listDrawnCards) 
        {
            card.gameObject.SetActive(activate);
            card.SetHold();
        }
    }

    /// <summary>
    /// Hides the cards and buttons and hands the current win, used as the stake, to
    /// GameManager.StartBattle.
    /// </summary>
    void DoubleButtonHasBeenHit()
    {
        DestroyMessage();

        buttonDeal.SetActive(false);
        buttonCollect.SetActive(false);
        buttonDouble.SetActive(false);
        ActivateCards(false);

        GameManager.manager.StartBattle(dicoHandsInfo[hand].gainRate * betValues[betValueIndex]);

        HostessManager.manager.AddEvent(HostessManager.EVENTTYPE.DOUBLE_TO_BATTLE, Time.time);
    }

    /// <summary>
    /// The single entry point for the Deal button and the clickable message. The current step
    /// chooses the action, and presses during animation or battle are ignored.
    /// </summary>
    void DealButtonHasBeenHit()
    {
        switch (GameManager.manager.step)
        {
            case GameManager.STEP.animation:
            case GameManager.STEP.battle:
                break;
            // The bet is charged to credits and added to creditsBet before the reveal starts.
            case GameManager.STEP.dealInit:
                // Hide back button
                GameManager.manager.ShowBackButton(false);

                // The step becomes animation so repeated presses do nothing until the coroutine
                // sets holdcancel.
                creditsBet += betValues[betValueIndex];
                CreditsManager.manager.credits -= betValues[betValueIndex];
                InAppPurchaseTracking.manager.TrackInAppSpend("bet", betValues[betValueIndex]);
                SetBankMoney();
                GameManager.manager.step = GameManager.STEP.animation;

                HandsPanelManager.manager.StopHighlight();
                StartCoroutine(DealFirstCoroutine());
                buttonBetValue.GetComponent<BetValueButtonAnimation>().StopAnimation();
                buttonBank.GetComponent<BetValueButtonAnimation>().StopAnimation();
                buttonDeal.GetComponentInChildren<SpriteText>().Text = "Deal";

                DestroyMessage();
                break;
            // New deal after a finished round. Cards lifted after a win are put back in the fan
            // before the new cards are drawn.
            case GameManager.STEP.dealReInit:
                // Hide back button
                GameManager.manager.ShowBackButton(false);

                PositionCards(false);

                creditsBet += betValues[betValueIndex];
                CreditsManager.manager.credits -= betValues[betValueIndex];
                InAppPurchaseTracking.manager.TrackInAppSpend("bet", betValues[betValueIndex]);
                SetBankMoney();
                GameManager.manager.step = GameManager.STEP.animation;

                HandsPanelManager.manager.StopHighlight();
                StartCoroutine(DealReInitCoroutine());
                buttonBetValue.GetComponent<BetValueButtonAnimation>().StopAnimation();
                buttonBank.GetComponent<BetValueButtonAnimation>().StopAnimation();
                buttonDeal.GetComponentInChildren<SpriteText>().Text = "Deal";
                DestroyMessage();
                break;
            // No bet is charged here; the hold choices are applied by DealCoroutine.
            case GameManager.STEP.holdcancel:
                GameManager.manager.step = GameManager.STEP.animation;
                HandsPanelManager.manager.StopHighlight();
                StartCoroutine(DealCoroutine());
                break;
        }
    }

    #endregion

    #region Game

    /// <summary>
    /// Shows the current credits. Text wider than "999999" is scaled down in proportion.
    /// </summary>
    public void SetBankMoney()
    {
        sprTxtBank.SetCharacterSize(originalSprTxtBankCharacterSize);
        sprTxtBank.transform.localScale = originalSprTxtBankLocalScale;
            
        sprTxtBank.Text = CreditsManager.manager.credits.ToString();

        // The width is measured after resetting the scale, so the ratio always uses the cached
        // original.
        float w = sprTxtBank.GetWidth(sprTxtBank.Text);
        if (w > sprTxtBankWidthForMaxValue)
        {
            sprTxtBank.transform.localScale = originalSprTxtBankLocalScale * (sprTxtBankWidthForMaxValue / w);
        }
    }

    /// <summary>
    /// Lays the cards out in a fan on an arc of radius radiusCards, centred near the right edge of
    /// the GUI camera view.
    /// </summary>
    public void PositionCards(bool setRot)
    {
        for (int i = 0; i < listDrawnCards.Count; i++)
        {
            Vector3 P = Vector3.up * centerCardsYOffset;
            // Moves the fan centre to the right edge of the view, minus distFromSide. This
            // object's own x is subtracted because the position is local.
            P += Vector3.right * (cameraGUI.orthographicSize * cameraGUI.aspect - distFromSide - transform.position.x);
            // The angle steps by angleCards/4, so five cards span angleCards and card 2 sits at
            // π/2. Example: with angleCards = 1, the angles run from π/2 - 0.5 to π/2 + 0.5.
            float angle = (Mathf.PI / 2) - (angleCards / 2.0f) + (i) * (angleCards / 4.0f);
            // z grows by 0.1 per card, so later cards are layered apart from earlier ones.
            P += radiusCards * new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), (i) * 0.1f);
            listDrawnCards[i].transform.parent.localPosition = P;

            if (setRot)
            {
                // Tilts each card to follow the arc. The sign of forward.z flips the tilt so
                // face-down cards lean the same way on screen.
                listDrawnCards[i].transform.parent.localEulerAngles = new Vector3(0, 0, (Mathf.PI / 2.0f - angle) * Mathf.Rad2Deg * Mathf.Sign(listDrawnCards[i].transform.forward.z));
            }
        }
    }

    /// <summary>
    /// Removes every card of one value (of one suit, in the overload). The matches are copied to a
    /// list first so the source list can be changed while iterating.
    /// </summary>
    void RemoveCardsFromList(ref List<Card.LOGCARD> listCards, Card.CARDVALUE value)
    {
        var cards = listCards.Where(item => item.value == value).ToList();
        if (cards == null) return;
        foreach (var item in cards)
        {
            listCards.Remove(item);
        }
    }

    void RemoveCardsFromList(ref List<Card.LOGCARD> listCards, Card.CARDCOLOR color)
    {
        var cards = listCards.Where(item => item.color == color).ToList();
        if (cards == null) return;
        foreach (var item in cards)
        {
            listCards.Remove(item);
        }
    }

    /// <summary>
    /// Removes only the first card matching both value and suit, if one exists.
    /// </summary>
    void RemoveCardFromList(ref List<Card.LOGCARD> listCards, Card.CARDVALUE value, Card.CARDCOLOR color)
    {
        var card = listCards.Where(item => item.value == value).Where(item => item.color == color).FirstOrDefault();
        if (card == null) return;
        listCards.Remove(card);
    }

    /// <summary>
    /// Resets the pool to the full deck. When apply is true, it may also remove whole values to
    /// lower the chance of winning hands.
    /// </summary>
    void PrepareOperationalRefCards(bool apply)
    {
        // A fresh copy, so removals never touch the reference deck.
        listOpRefLogCards = new List<Card.LOGCARD>(listRefLogCards);
        if (!apply) return;
        if (refundRate < 0.95f && refundRate >= 0.75f)
        {
            // Random.Range(0, 10) with ints returns 0 to 9, so index 10 and above are never
            // removed. Example: two values removed take out 8 cards, leaving 45.
            Card.CARDVALUE v1 = (Card.CARDVALUE)(0 + Random.Range(0, 10));
            RemoveCardsFromList(ref listOpRefLogCards, v1);
            Card.CARDVALUE v2;
            do
            {
                v2 = (Card.CARDVALUE)(0 + Random.Range(0, 10));
            } while (v1 == v2);
            RemoveCardsFromList(ref listOpRefLogCards, v2);
        }
        else if (refundRate < 0.75f)
        {
            // Three distinct values are removed here, 12 cards, which leaves 41 in the pool.
            Card.CARDVALUE v1 = (Card.CARDVALUE)(0 + Random.Range(0, 10));
            RemoveCardsFromList(ref listOpRefLogCards, v1);
            Card.CARDVALUE v2;
            do
            {
                v2 = (Card.CARDVALUE)(0 + Random.Range(0, 10));
            } while (v1 == v2);
            RemoveCardsFromList(ref listOpRefLogCards, v2);
            Card.CARDVALUE v3;
            do
            {
                v3 = (Card.CARDVALUE)(0 + Random.Range(0, 10));
            } while (v3 == v2 || v3 == v1);
            RemoveCardsFromList(ref listOpRefLogCards, v3);
        }
    }

    /// <summary>
    /// One-time setup: finds the GUI camera, builds the reference deck, deals five face-down cards
    /// and shows the start message.
    /// </summary>
    public void InitGame()
    {
        cameraGUI = GameObject.Find("CameraGUI").camera;

        // Init reference cards

        Card.LOGCARD l;
        // 4 suits × 13 values gives the 52 standard cards, all marked not held.
        for (int j = 0; j < 4; j++)
            for (int i = 0; i < 13; i++)
            {
                l = new Card.LOGCARD();
                l.color = (Card.CARDCOLOR)j;
                l.value = (Card.CARDVALUE)i;
                l.state = Card.STATE.nothold;
                listRefLogCards.Add(l);
            }

        // The joker is built here, but it is only added to the reference deck further down, after
        // the label sizes are cached.
        l = new Card.LOGCARD();
        l.color = Card.CARDCOLOR.pique;
        l.value = Card.CARDVALUE.joker;

        originalSprTxtBankLocalScale = sprTxtBank.transform.localScale;
        originalSprTxtBankCharacterSize = sprTxtBank.characterSize;
        // The sample width of "999999" caps the bank label width used in SetBankMoney.
        sprTxtBankWidthForMaxValue = sprTxtBank.GetWidth("999999");

        originalSprTxtBetValueLocalScale = sprTxtBetValue.transform.localScale;
        originalSprTxtBetValueCharacterSize = sprTxtBetValue.characterSize;
        sprTxtBetValueWidthForMaxValue = sprTxtBetValue.GetWidth("20");

        l.state = Card.STATE.nothold;
        listRefLogCards.Add(l);

        // The starting pool is the full deck, with no thinning for the first hand.
        PrepareOperationalRefCards(false);

        // random Cards
        for (int i = 0; i < 5; i++)
        {
            // Each card is picked at random and then removed from the pool, so the five starting
            // cards are distinct.
            int r = Random.Range(0, listOpRefLogCards.Count);
            l = listOpRefLogCards[r];
            GameObject go = Instantiate(cardGOPrefab) as GameObject;
            go.transform.parent = this.transform;
            Card card = go.GetComponentInChildren<Card>(); // toutes les cartes ont le meme script
            card.logCard = l;
            l.state = Card.STATE.nothold;
            // The card starts rotated 180°, face down. DealFirstCoroutine turns it face up.
            card.transform.localRotation = Quaternion.Euler(0, 180, 0);
            listDrawnCards.Add(card);
            listOpRefLogCards.Remove(l);
            if (i == 0)
            {
                card.CenterHold();
            }
        }

        // true also sets each card's tilt along the arc. Later calls pass false and only move the
        // cards.
        PositionCards(true);

        SetBetValueAccordingToCredits();

        SetBankMoney();

        buttonBetValue.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
        buttonBank.GetComponent<BetValueButtonAnimation>().StartAnimation(1.1f);
        buttonDeal.GetComponentInChildren<SpriteText>().Text = "New\nDeal";

        // Clickable message, so its button starts the first deal through DealButtonHasBeenHit.
        manager.DisplayMessage((LANG.manager ? LANG.TEXT("NEW_DEAL_START") : "Pressez NewDeal pour démarrer"), true);
    }

    #endregion

    void Update()
    {
    }
}
