/*
 * Shows one playing card from its logCard data by offsetting a copied atlas material, and toggles
 * its hold marker when clicked during GameManager's holdcancel step. LOGCARD holds the colour,
 * value and hold state that other classes read and set.
 */
using UnityEngine;

public class Card : MonoBehaviour 
{
	//ALL ENUM PROPERTIES
	public enum CARDCOLOR
	{
		trefle = 0,
		carreau = 1,
		coeur = 2,
		pique = 3
	};

	public enum CARDVALUE
	{
		deux = 0,
		trois = 1,
		quatre = 2,
		cinq = 3,
		six = 4,
		sept = 5,
		huit = 6,
		neuf = 7,
		dix = 8,
		valet = 9,
		dame = 10,
		roi = 11,
		As = 12,
		joker = 13
	};

	public enum DISPLAY
	{
		front = 0,
		back = 1
	}

	public enum STATE
	{
		hold = 0,
		nothold = 1
	}

	[System.Serializable]
	public class LOGCARD
	{
		public CARDCOLOR color;
		public CARDVALUE value;
		public STATE state;

		public void SwitchState()
		{
			// Flips 0 and 1, so hold and nothold swap.
			state = (STATE)( 1 - (int)state );
		}
	}
	
	//COMPONENTS PROPERTIES
	public Material cardMaterial1;
	public Material cardMaterial2;
	public MeshRenderer cardMeshRenderer;
	public Vector2 cardsMatrix;
	public Vector2 cardBackPos;
	public Vector2 cardJokerPos;
	public GameObject holdGO;
	
	//LOGIC PROPERTIES
	[HideInInspector]public LOGCARD logCard;

	//METHODS
	public void CenterHold()
	{
		holdGO.transform.localPosition = new Vector3(0,holdGO.transform.localPosition.y,holdGO.transform.localPosition.z);
	}
	
	private float MatYPos(float row)
	{
		// Row 0 gives 0.75 and row 3 gives 0, so each colour maps to a quarter-height row from the
		// top.
		return 0.75f - row * 1f/4f;
	}
	
	public void SetHold()
	{
		holdGO.SetActive(logCard.state == STATE.hold);
	}
	
	public void SetCardMaterial()
	{
		float matYPos = MatYPos((int)logCard.color);
		Material cardMaterial;
		
		// Atlas has 7 columns across two materials: deux to sept follow the As on the first (cinq,
		// 3, at 4/7), huit to roi sit on the second (valet, 9, at 3/7), joker at its last column.
		if(logCard.value == CARDVALUE.joker)
		{
			// A new Material per call keeps each card's offset its own.
			cardMaterial = new Material(cardMaterial2);
			cardMaterial.mainTextureOffset = new Vector2(6f/7f,3f/4f);
		}
		else if (logCard.value == CARDVALUE.As)
		{
			cardMaterial = new Material(cardMaterial1);
			cardMaterial.mainTextureOffset = new Vector2(0f,matYPos);
		}
		else if(logCard.value <= CARDVALUE.sept)
		{
			cardMaterial = new Material(cardMaterial1);
			cardMaterial.mainTextureOffset = new Vector2(((int)logCard.value+1)/7f,matYPos);
		}
		else
		{
			cardMaterial = new Material(cardMaterial2);
			cardMaterial.mainTextureOffset = new Vector2(((int)logCard.value-6)/7f,matYPos);
		}
		
		cardMeshRenderer.material = cardMaterial;
	}
	
	private void CardHasBeenHit()
	{
		// Hold can only be toggled while the player chooses the cards to hold.
		if(GameManager.manager.step != GameManager.STEP.holdcancel)
		{
			return;	
		}
		logCard.SwitchState();
		SetHold();
		Debug.Log("CardHasBeenHit");
	}

	private void Start () 
	{
		SetCardMaterial();
		SetHold();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
