/*
 * Draws a test button for each media entry. A click stops pending audio, the animation and all
 * morph animators, then starts the chosen entry's clips. Audio plays after the entry's delay
 * through an invoke that reads the stored index. Morph animators play the morph clip when one is
 * set, otherwise a clip named like the regular animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayAudio : MonoBehaviour
{
	public MegaMorphAnimator[] morphAnimators;
	public TextAsset xmlFile;

	[System.Serializable]
	public class MEDIA
	{
		public string name;
		public AudioClip audioClip;
		public float audioDelay;
		public AnimationClip animClip;
		public AnimationClip morphAnimClip;
	}
	public List<MEDIA> listMedias = new List<MEDIA>();

	/// <summary>
	/// PlayAudioDelay reads this when the invoke fires, so it is set before invoking.
	/// </summary>
	private int currPlayingIndex = 0;
	void PlayAudioDelay()
	{
		audio.PlayOneShot(listMedias[currPlayingIndex].audioClip);
	}

	void OnGUI()
	{
		for(int i =0; i < listMedias.Count; i++)
		{
			// Buttons stack down the left edge, 20 pixels apart.
			if(GUI.Button(new Rect(0, i*20, 150, 20), listMedias[i].name))
			{
				// Cancelling first keeps a previous entry's delayed sound from playing over the
				// new one.
				CancelInvoke("PlayAudioDelay");
				audio.Stop();
				
				animation.Stop();

				foreach(MegaMorphAnimator m in morphAnimators)
				{
					m.Stop();
				}
				
				currPlayingIndex = i;
				
				if(listMedias[i].audioClip)
				{
					Invoke("PlayAudioDelay", listMedias[i].audioDelay);		
				}

				if(listMedias[i].animClip)
				{
					animation.Play(listMedias[i].animClip.name);
				}
				
				if(listMedias[i].morphAnimClip)
				{
					foreach(MegaMorphAnimator m in morphAnimators)
					{
						m.PlayClip(listMedias[i].morphAnimClip.name);
					}
				}
				else if(listMedias[i].animClip)
				{
					foreach(MegaMorphAnimator m in morphAnimators)
					{
						m.PlayClip(listMedias[i].animClip.name);
					}
				}
			}
		}
	}
}
