/*
 * Drives an animated hostess that reacts to game events that other code queues through AddEvent.
 * Update takes at most one queued event per frame, in arrival order, and only when no event clip
 * is playing. An event more than half a second old is dropped; otherwise it plays a weighted
 * random media entry from the EventResponse for its type. With nothing queued, idle clips keep
 * playing, and the WAIT response fires after maxWaitingTime seconds without events. Each clip
 * starts its voice, body animation and morph animations together, and an Invoke timed to the
 * animation length sets step back to none.
 */
using System.Collections.Generic;
using UnityEngine;

public class HostessManager : MonoBehaviour
{
	public class EventPoker
	{
		public EVENTTYPE eventType;
		public float time;
		public string param1 = string.Empty;
		public string param2 = string.Empty;

		public EventPoker (EVENTTYPE eventType, float time, string param1, string param2)
		{
			this.eventType = eventType;
			this.time = time;
			this.param1 = param1;
			this.param2 = param2;
		}
	}

	private STEP step;
	public static HostessManager manager;

	public MegaMorphAnimator[] morphAnimators;
	public UnityEngine.Animation characterAnimation;

	private List<EventPoker> listEvents = new List<EventPoker> ();
	[System.Serializable]
	public class MediaResponse
	{
		public string mediaRefName;
		public FREQUENCY frequency;
	}

	public enum EVENTPRIORITY
	{
		low,
		medium,
		high
	}

	public enum FREQUENCY
	{
		low,
		medium,
		high
	}

	[System.Serializable]
	public class EventResponse
	{
		public EVENTTYPE eventType;
		public EVENTPRIORITY priority;
		public List<MediaResponse> mediaResponses = new List<MediaResponse> ();
		private List<int> probIndexResponses = new List<int>();


		/// <summary>
		/// Builds a weighted pick table in which each response index is repeated as often as its
		/// frequency coefficient: with coefficients 1, 2, 4, one low and one high response give
		/// 0,1,1,1,1, so the high one is picked four times in five.
		/// </summary>
		public void SetFrequencyCoef (ref int[] frequencyCoefs)
		{
			probIndexResponses = new List<int>();
			for (int i = 0; i < mediaResponses.Count; ++i)
			{
				for (int j = 0; j < frequencyCoefs[(int)mediaResponses[i].frequency]; ++j)
				{
					probIndexResponses.Add(i);
				}
			}
		}

		public MediaResponse randomResponse {
			get {
				
				if (mediaResponses.Count == 0) {
					return null;
				}
				// A single response is returned directly, without using the table.
				if (mediaResponses.Count == 1) {
					return mediaResponses [0];
				}

				int prob = 0;
		
					prob = (int)probIndexResponses [Random.Range (0, probIndexResponses.Count)];

				return mediaResponses [prob];
			}
		}
	}
	
	public enum EVENTTYPE
	{
		START_GAME, 
		FIRST_DEAL,
		DEAL,
		NEW_DEAL,
		HAND1,
		HAND2,
		COLLECT,
		DOUBLE_TO_BATTLE,
		BATTLE_LOSE,
		BATTLE_WIN,
		BATTLE_DOUBLE,
		BATTLE_COLLECT,
		BATTLE_COLLECT_AFTER_N_DOUBLE,
		BATTLE_WIN_AFTER_N_DOUBLE,
		WAIT,
		SEVERAL_WINS_INAROW,
		HAND2_NOHAND,
		HAND2_WIN,
		HAND2_WIN_BIGHAND,
		HAND2_WIN_WITH_HEARTS,
		HAND2_WIN_WITH_DIAMONDS,
		HAND2_INFERIOR_TO_HAND1,
		BATTLE_LOSE_EASY_CHALLENGE,
		NONE
	}

	public List<EventResponse> listEventResponses = new List<EventResponse> ();
	public int[] frequencyCoefs;

	public EventResponse idleResponse;
	
	private Dictionary<EVENTTYPE, EventResponse> dicoEventResponses = new Dictionary<EVENTTYPE, EventResponse> ();

	public float maxWaitingTime;
	private float waitingTime;
	
	void Awake ()
	{
		if (!manager) {
			manager = this;
		}
		foreach (EventResponse response in listEventResponses) {
			// Add throws on a repeated event type, so each type may have one EventResponse.
			dicoEventResponses.Add (response.eventType, response);
			response.SetFrequencyCoef( ref frequencyCoefs);
		}

		idleResponse.SetFrequencyCoef (ref frequencyCoefs);
	}

	public void AddEvent (EVENTTYPE eventType, float time, string param1 = "", string param2 = "")
	{
		listEvents.Add (new EventPoker (eventType, time, param1, param2));
	
	}

	public void ResetWaitingTime ()
	{
		waitingTime = 0;
	}

	public enum STEP
	{
		idleResponse,
		eventResponse,
		none
	}

	private EventResponse currEventResponse;

	private void ActivateMediaResponse (HostessMedia.MEDIA media)
	{
		AnimationState currState = null;
		// Finds the first clip still playing on the character to decide how to switch to the new
		// one.
		foreach (AnimationState state in characterAnimation)
		{
			if (characterAnimation.IsPlaying(state.name))
			{
				currState = state;
				break;
			}
		}
		if (media.audioClip) {
			SoundsManager.manager.StopVoice();
			SoundsManager.manager.PlayVoice(media.audioClip, media.audioDelay);
		}
		{
			// Switches at once when nothing is playing or the current clip has under 0.2 s left;
			// otherwise it cross-fades over 0.2 s.
			if (currState == null || currState.length - currState.time < 0.2f)
			{				
				characterAnimation.Stop();
				characterAnimation.Play (media.animClip.name);
			}
			else
			{
				characterAnimation.CrossFade (media.animClip.name, 0.2f);
			}

			Debug.Log("PLAYING " + characterAnimation.clip.name);

			// Morph animators play the dedicated morph clip when the media has one, else a clip
			// named like the body animation.
			foreach (MegaMorphAnimator animator in morphAnimators)
			{
				animator.Stop ();
				if (media.morphAnimClip)
				{
					animator.PlayClip (media.morphAnimClip.name);
				}
				else
				{
					animator.PlayClip (media.animClip.name);
				}
			}
		}
	}

	private void StartIdleResponse (MediaResponse mediaResponse)
	{
		// No response or a blank media name means staying silent and keeping the current step.
		if (mediaResponse == null || string.IsNullOrEmpty (mediaResponse.mediaRefName)) {
			return;
		}

		HostessMedia.MEDIA media = HostessMedia.manager.GetMediaFromName (mediaResponse.mediaRefName);

		// Drops any pending end callback from an earlier clip, so only this clip's timer sets step
		// back.
		CancelInvoke ();
		Invoke ("IdleResponseHasEnded", Mathf.Max (new float[]{media.animClip.length}));					
		ActivateMediaResponse (media);
		step = STEP.idleResponse;
		Debug.Log (media.animClip.name + "      ..... playing");
	}

	private void StartEventResponse (MediaResponse mediaResponse)
	{
		if (mediaResponse == null || string.IsNullOrEmpty (mediaResponse.mediaRefName)) {
			return;
		}

		HostessMedia.MEDIA media = HostessMedia.manager.GetMediaFromName (mediaResponse.mediaRefName);

		CancelInvoke ();
		Invoke ("MediaResponseHasEnded", Mathf.Max (new float[]{media.animClip.length}));
		ActivateMediaResponse (media);

		step = STEP.eventResponse;
		Debug.Log (media.animClip.name + "      ..... playing");
	}

	private void IdleResponseHasEnded ()
	{
		step = STEP.none;

	}

	private void MediaResponseHasEnded ()
	{
		step = STEP.none;

	}


	private void Start ()
	{
		StartIdleResponse (idleResponse.randomResponse);
	}
	
	private bool canRespondToEvent {
		get {
			return step != STEP.eventResponse;
		}
	}

	private void Update ()
	{
		// Keeps counting during event clips too, so the idle timer is not paused while the hostess
		// reacts.
		waitingTime += Time.deltaTime;
		// Queued events wait during an event clip; any that reach the front more than 0.5 s after
		// their time are then discarded unplayed.
		if (!canRespondToEvent) {
			return;
		}
		
		if (listEvents.Count > 0) {
			EventPoker eventPoker = listEvents [0];

			if (Time.time - eventPoker.time < 0.5f) {
				EventResponse eventResponse = null;
				dicoEventResponses.TryGetValue (eventPoker.eventType, out eventResponse);
				if (eventResponse != null) {
					StartEventResponse (dicoEventResponses [eventPoker.eventType].randomResponse);
					
				}
				
			}
			
			listEvents.RemoveAt (0);
			// Each event taken from the queue, played or dropped, restarts the wait for the WAIT
			// response.
			ResetWaitingTime ();
		} else {
			// step returns to none only when a clip's timer fires, so idle clips follow one
			// another without overlap.
			if (step == STEP.none) {
				StartIdleResponse (idleResponse.randomResponse);
			}
			if (waitingTime > maxWaitingTime) {
				// Reset before playing, so WAIT fires at most once per maxWaitingTime interval.
				ResetWaitingTime ();
				StartEventResponse (dicoEventResponses [EVENTTYPE.WAIT].randomResponse);
			}
		}
	}

}
