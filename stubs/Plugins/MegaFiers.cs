// Stand-in for the MegaFiers plug-in: a MegaMorphAnimator plays and stops its named or indexed
// morph clips; a MegaMorph only marks the morphed mesh.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorph : MonoBehaviour { }

public class MegaMorphAnimator : MonoBehaviour
{
	public List<string> clips = new List<string>();

	/// <summary>The clip playing now, or null (host-facing).</summary>
	public string playing;

	public void PlayClip(string name)
	{
		playing = clips.Contains(name) ? name : null;
		if (playing == null) Debug.LogWarning("MegaMorphAnimator " + this.name + " has no clip " + name);
	}

	public void PlayClip(int index)
	{
		if (index >= 0 && index < clips.Count) PlayClip(clips[index]);
	}

	public void Stop() { playing = null; }
}
