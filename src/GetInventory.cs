using UnityEngine;

/// <summary>
/// Shows the inventory count of one item on the label beside it.
/// </summary>
public class GetInventory : MonoBehaviour
{
	public TileId itemId;

	void Start()
	{
		ForceUpdate();
	}

	// sent by UIRoot.Broadcast after the inventory changes
	void OnUpdateInventory()
	{
		ForceUpdate();
	}

	public void ForceUpdate()
	{
		Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		GetComponent<UILabel>().text = inventory.GetItemCount(itemId).ToString();
	}
}
