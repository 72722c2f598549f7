/*
 * Game-over popup that shows a text and an optional button that opens a Garlezo page through
 * GarlezoManager. Its hidden fields must be set by code before Start.
 */
using UnityEngine;

public class GarlezoGameOverPopup : MonoBehaviour 
{
	public SpriteText labelSpriteText;
	
	public SpriteText textButtonGarlezo;

	[HideInInspector]
	public string urlGarlezo;
	[HideInInspector]
	public string garlezoDisplayName;	
	[HideInInspector]
	public string text;

	private void Start()
	{
		labelSpriteText.Text = text;
		
		if (string.IsNullOrEmpty (garlezoDisplayName))
		{
			// An empty display name removes the button's whole parent object.
			Destroy (textButtonGarlezo.transform.parent.gameObject);
		}
		else
		{
			textButtonGarlezo.Text = garlezoDisplayName;
		}
	}
	
	
	private void ReplayButtonHasBeenHit()
	{
	}
	
	private void MenuButtonHasBeenHit()
	{
	}

	private void GarlezoButtonHasBeenHit()
	{
		GarlezoManager.manager.OpenWebGarlezo (urlGarlezo);
	}
}
