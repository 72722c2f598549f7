using UnityEngine;

/// <summary>
/// Holds the link and GUI styles for the catalogue popup. CatalogManager sets urlGarlezo right
/// after creating it.
/// </summary>
public class CatalogPopup : MonoBehaviour
{
	public string urlGarlezo;
	public Texture2D logoGarlezo;
	
	public GUIStyle guiStyleGame;
	public GUIStyle guiStyleButton;
	public GUIStyle guiStyleArea;
	
	public GUIStyle guiStyleText;
	public GUIStyle guiStyleEmpty;
	
	public GUIStyle guiStyleScrollView;
	public GUIStyle guiStyleScrollbar;
	public GUIStyle guiStyleScrollbarBckg;
	
	public GUISkin guiSkin;
	
	public int spaceBetweenGames;
	
	float AccelerometerUpdateInterval;
    public float LowPassKernelWidthInSeconds;

	private Vector2 scrollPosition;
}
