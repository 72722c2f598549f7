/*
 * Relays both push-chips messages to its parent object.
 */
using UnityEngine;

public class Croupiere : MonoBehaviour
{
	void TigeMustStopPushChips ()
	{
		transform.parent.SendMessage ("TigeMustStopPushChips");
	}

	void TigeMustPushChips ()
	{
		transform.parent.SendMessage ("TigeMustPushChips");
	}
}
