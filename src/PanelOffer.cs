using UnityEngine;

/// <summary>
/// Offer-wall rewards. CompleteOffers collects what completed offers earned and shows it on the
/// panel; closing the panel sends OnPanelOfferClose to the screen above.
/// </summary>
public class PanelOffer : MonoBehaviour
{
	public GameObject goPanel;
	public UILabel lbReward;

	public bool CompleteOffers()
	{
		int[] offers = OfferWall.Offers.TakeCompleted();
		int iPremium = 0;
		for (int i = 0; i < offers.Length; i++)
		{
			iPremium += offers[i];
		}

		if (0 == iPremium)
		{
			return false;
		}

		GameObject.Find("/Inventory").GetComponent<Inventory>().AddItem(TileId.Premium, iPremium);
		PlayerPrefs.Save();
		UIRoot.Broadcast("OnUpdateInventory");

		lbReward.text = Localization.Get("STR_MISC_PLUS") + " " + iPremium.ToString();
		goPanel.SetActive(true);
		return true;
	}

	public void ActionClose()
	{
		goPanel.SetActive(false);
		SendMessageUpwards("OnPanelOfferClose", SendMessageOptions.DontRequireReceiver);
	}
}
