using UnityEngine;

/// <summary>
/// On the pay panel. A successful payment sets isClosePayPanel, and the panel closes itself.
/// </summary>
public class PayScript : MonoBehaviour
{
	public static bool isClosePayPanel;

	void Update() {
		if(isClosePayPanel) {
			isClosePayPanel = false;
			gameObject.SetActive(false);
		}
	}
}
