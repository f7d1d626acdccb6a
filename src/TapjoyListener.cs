using UnityEngine;

/// <summary>
/// Receives the Tapjoy plugin's answers (by SendMessage) on ROOT and hands them to TapJoy.
/// </summary>
public class TapjoyListener : MonoBehaviour
{
	// points: the player's tap point balance as text.
	void TapjoyPointsReceived(string points)
	{
		int n;
		if (int.TryParse(points, out n))
		{
			TapJoy.OnPointsReceived(n);
		}
	}
}
