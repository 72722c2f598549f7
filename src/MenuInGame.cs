/*
 * Shows an in-game menu that hides every mesh renderer under CameraGUI while open and shows them
 * again on continue. Sound and voice buttons toggle their settings through SoundsManager and
 * relabel themselves. The menu button passes control to GameManager and closes the menu.
 */
using UnityEngine;

public class MenuInGame : MonoBehaviour 
{
	public SpriteText sprTxtSound;
	public SpriteText sprTxtVoice;

	void DisplayOtherGUI(bool show)
	{
		// An object named CameraGUI must exist each time this runs.
		MeshRenderer[] renderers = GameObject.Find("CameraGUI").GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renderers)
		{
			renderer.enabled = show;
		}
	}

	

	void Start () 
	{
		DisplayOtherGUI(false);
		InitSoundButton();
		InitVoiceButton();
	}

	void ContinueButtonHasBeenHit()
	{
		DisplayOtherGUI(true);
		Destroy(gameObject);
	}

	void ReplayButtonHasBeenHit()
	{
	}

	void InitMusikButton()
	{
	}

	void MusikButtonHasBeenHit()
	{
	}

	void InitSoundButton()
	{
		// Needs both LANG and SoundsManager, unlike the main menu's fallbacks.
		sprTxtSound.Text = LANG.TEXT(SoundsManager.manager.isSoundON? "SOUND_ON":"SOUND_OFF");
	}

	void InitVoiceButton()
	{
		sprTxtVoice.Text = LANG.TEXT(SoundsManager.manager.isVoiceON? "VOICE_ON":"VOICE_OFF");
	}

	void SoundButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchSound();
		InitSoundButton();
	}

	
	void VoiceButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchVoice();
		InitVoiceButton();
	}

	/// <summary>
	/// GameManager is notified before the menu object is destroyed.
	/// </summary>
	void MenuButtonHasBeenHit()
	{
		GameManager.manager.MenuButtonHasBeenHitFromInGameMenu();
		Destroy(gameObject);
	}
}
