using UnityEngine;

/// <summary>
/// The daily login gift panel (UIController.everyDayGift). Its get button is UIController.CloseEveryDay,
/// which sets isEveryDayClick; the next frame the day's reward goes into the inventory. UIController
/// hides the panel itself.
/// </summary>
public class ShowEveryDayGift : MonoBehaviour
{
	public static bool isEveryDayClick = false;

	// 每日礼包
	public TileId itemId = TileId.Premium;
	public int amount = 20;

	void Update()
	{
		if (isEveryDayClick)
		{
			isEveryDayClick = false;
			Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
			inventory.AddItem(itemId, amount);
			PlayerPrefs.Save();
			UIRoot.Broadcast("OnUpdateInventory");
		}
	}
}
