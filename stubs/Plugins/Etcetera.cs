// Stand-in for the Prime31 Etcetera plug-in: the native alert shows on the host's screen.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Engine.Show("alert: " + title + " | " + message + " [" + positiveButton + "]");
	}
}
