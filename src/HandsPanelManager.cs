/*
 * Runs the side panel that lists each poker hand with its payout. Awake indexes the inspector list
 * by hand, so each hand may appear only once. Start localises the names, records each entry's
 * original scale and position, and slides the panel in from the screen edge. Highlight enlarges,
 * offsets and pulses one entry until StopHighlight restores every entry to the values saved in
 * Start, so Start must run before either. UpdateGains rewrites each payout for a bet, shortens
 * round values and shrinks text that would overflow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandsPanelManager : MonoBehaviour
{
	/// <summary>
	/// One panel row: its two texts, the scale and position captured in Start, and the offset and
	/// background used while highlighted.
	/// </summary>
	[System.Serializable]
	public class HANDINPANEL
	{
		public CardsManager.HAND hand;
		public SpriteText sprTxtName;
		public SpriteText sprTxtXN;
		[HideInInspector]
		public Vector3 initScalesprTxtName;
		[HideInInspector]
		public Vector3 initScalesprTxtXN;
		[HideInInspector]
		public Vector3 initLocalPos;
		public Vector3 highlightedOffsetPos;
		public GameObject highlightedBackGO;

	}

	public Camera cameraGUI;

	public List<HANDINPANEL> listHandsInPanel = new List<HANDINPANEL> ();
	private Dictionary<CardsManager.HAND, HANDINPANEL> dicoHandsInPanel = new Dictionary<CardsManager.HAND, HANDINPANEL> ();

	public static HandsPanelManager manager;

	void Awake ()
	{
		if (!manager) {
			manager = this;
		}
		foreach (HANDINPANEL handInPanel in listHandsInPanel) {
			// Add throws on a repeated hand, so the list must hold each hand once.
			dicoHandsInPanel.Add (handInPanel.hand, handInPanel);
		}
	}

	public PanelLineDrawer panelLineDrawer;

	void Rescale ()
	{
	}

	private HANDINPANEL handInPanelHighlighted;

	private IEnumerator HighlightCoroutine ()
	{
		float duration = 0.5f;
		float coefScaleTxtName = 1.2f;
		float coefScaleTxtXN = 1.5f;
		float elapsedTime = 0;
		handInPanelHighlighted.highlightedBackGO.SetActive (true);
		handInPanelHighlighted.sprTxtName.transform.localScale = handInPanelHighlighted.initScalesprTxtName * coefScaleTxtName;
		handInPanelHighlighted.sprTxtXN.transform.localScale = handInPanelHighlighted.initScalesprTxtXN * coefScaleTxtXN;
		handInPanelHighlighted.sprTxtName.transform.localPosition += handInPanelHighlighted.highlightedOffsetPos;
		// Loops forever; only StopAllCoroutines in StopHighlight ends it.
		while (true) {
			// k ramps from 0 to 1 every duration seconds and jumps back: at 0.75 s Repeat gives
			// 0.25 and k is 0.5, so the text goes from transparent red to opaque white and
			// restarts.
			float k = Mathf.Repeat (elapsedTime, duration) / duration;
			Color newColor =  new Color(1,k,k,k);
			handInPanelHighlighted.sprTxtName.SetColor (newColor);
			handInPanelHighlighted.sprTxtXN.SetColor (newColor);
			elapsedTime += Time.deltaTime;
			yield return null;
		}
	}

	public void StopHighlight ()
	{
		// This stops every coroutine on the component, including an AnimateIn slide that is still
		// running.
		StopAllCoroutines ();
		foreach (HANDINPANEL handInPanel in listHandsInPanel) {
			handInPanel.sprTxtName.transform.localScale = handInPanel.initScalesprTxtName;
			handInPanel.sprTxtXN.transform.localScale = handInPanel.initScalesprTxtXN;
			handInPanel.sprTxtName.transform.localPosition = handInPanel.initLocalPos;
			handInPanel.highlightedBackGO.SetActive (false);
			handInPanel.sprTxtName.SetColor (Color.white);
			handInPanel.sprTxtXN.SetColor (Color.white);
		}
	}

	public void Highlight (CardsManager.HAND hand)
	{

		StopHighlight ();
		if (hand == CardsManager.HAND.none) {
		} else {
			
			handInPanelHighlighted = null;
			// A hand with no panel entry leaves the field null, so nothing is highlighted.
			dicoHandsInPanel.TryGetValue (hand, out handInPanelHighlighted);
			if (handInPanelHighlighted != null) {
				StartCoroutine (HighlightCoroutine ());
			}
		}
	}

	public float distIn;

	private IEnumerator AnimateIn ()
	{
		Vector3 endPos = transform.position;
		
		// Target x is half the camera's visible width in world units minus distIn, which puts it
		// distIn inside the right edge when the camera sits at x 0; size 5, aspect 1.5 and distIn
		// 2 give 5.5.
		endPos.x = cameraGUI.orthographicSize * cameraGUI.aspect - distIn;
		while ((transform.position - endPos).magnitude > 0.05f) {
			// Each frame covers a fixed fraction of the remaining distance, so the slide eases
			// out; the 0.05 threshold and the final snap end an approach that would otherwise
			// never arrive.
			transform.position = Vector3.Lerp (transform.position, endPos, Time.smoothDeltaTime * 4);
			yield return null;
		}
		transform.position = endPos;
	}

	public void UpdateGains (int betValue)
	{
		if (CardsManager.manager != null) {

			foreach (HANDINPANEL handInPanel in listHandsInPanel) {

				SpriteText sprTxtXN = handInPanel.sprTxtXN;
				if (sprTxtXN != null) {
					float baseCharSize = 1;
					int gainMoney = betValue * CardsManager.manager.GetHandGainRate (handInPanel.hand);

					// Resets the size first so a previous shrink does not carry over to the new
					// value.
					sprTxtXN.SetCharacterSize (baseCharSize);
					sprTxtXN.Text = gainMoney.ToString ("#0");
					// Only exact multiples are shortened: 2000000 becomes 2M and 15000 becomes
					// 15K, but 1500 stays 1500.
					if (sprTxtXN.Text.EndsWith ("000000")) {
						sprTxtXN.Text = (gainMoney * .000001f).ToString ("#0") + "M";
					} else if (sprTxtXN.Text.EndsWith ("000")) {
						sprTxtXN.Text = (gainMoney * .001f).ToString ("#0") + "K";
					} 


					float baseWidth = sprTxtXN.GetWidth (sprTxtXN.Text);
					float maxCarWidth = sprTxtXN.GetWidth (CardsManager.manager.GetHandStringValueForMaxLabelWidth (handInPanel.hand));
					// Text wider than the hand's reference string is scaled down to fit: twice as
					// wide gets half the character size.
					if (baseWidth > maxCarWidth) {
						sprTxtXN.SetCharacterSize (baseCharSize * (maxCarWidth / baseWidth));
					}
				}
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		panelLineDrawer.start ();
		if (LANG.manager) {
			for (int i = 0; i < listHandsInPanel.Count; ++i) {
				string handText = LANG.TEXT (CardsManager.manager.GetHandLangName (listHandsInPanel [i].hand));
				if (!string.IsNullOrEmpty (handText)) {
					listHandsInPanel [i].sprTxtName.Text = handText;
				}
			}
		}
		// The panel is shrunk before the child scales are stored; those are local scales, so they
		// do not change.
		transform.localScale *= .9f;
		foreach (HANDINPANEL handInPanel in listHandsInPanel) {
			handInPanel.initScalesprTxtName = handInPanel.sprTxtName.transform.localScale;
			handInPanel.initScalesprTxtXN = handInPanel.sprTxtXN.transform.localScale;
			handInPanel.initLocalPos = handInPanel.sprTxtName.transform.localPosition;
			
			handInPanel.highlightedBackGO.SetActive (false);
		}
		
		StartCoroutine (AnimateIn ());
	}
}
