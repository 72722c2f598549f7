using UnityEngine;

public class PlayMorphAnimation : MonoBehaviour 
{
	public MegaMorphAnimator[] morphAnimators;
	public MegaMorph[] megaMorphs;

	// Use this for initialization
	void Start () 
	{
		foreach(MegaMorphAnimator m in 	morphAnimators)
		{
			// Plays the clip at index 1 on every animator when the object starts.
			m.PlayClip(1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
