/*
 * Describes reward bundles loaded from Game/BundlesInfo.txt, each a list of item ids with amounts.
 * RewardBundle finds a bundle by id and adds each of its items to the root Inventory, then asks
 * the power-up manager about availability.
 */
using UnityEngine;

public sealed class BundlesInfo
{
	public class BundleItem
	{
		public string id;
		public int amount;
	}

	public class BundleInfo
	{
		public string id;
		public string fileName;
		public string displayName;
		public string description;
		public BundleItem[] items;
	}
	
	public BundleInfo[] bundles;
	
	/// <summary>
	/// Linear search that returns the first bundle whose id matches exactly, or null if none does.
	/// </summary>
	public BundleInfo GetBundle( string name )
	{
		BundleInfo info = null;
		
		foreach ( BundleInfo bundle in bundles )
		{
			if ( bundle.id == name )
			{
				info = bundle;
				break;
			}
		}
		
		return info;
	}
	
	public void RewardBundle( string name )
	{
		BundleInfo info = GetBundle( name );
		Inventory inventory = GameObject.Find( "/Inventory" ).GetComponent<Inventory>();
		
		if ( null != info )
		{
			foreach ( BundleItem item in info.items )
			{
				// IsDefined checks the exact, case-sensitive member name, so an id that names no
				// TileId is skipped without an error.
				if ( System.Enum.IsDefined( typeof( TileId ), item.id ) )
				{
					TileId id = (TileId)System.Enum.Parse( typeof( TileId ), item.id );
					inventory.AddItem( id, item.amount );
					
					// MakeAvailable is called only when CheckAvailable returns true for the same
					// id.
					if ( GameController.GetInstance().GetPowerUpManager().CheckAvailable( id ) )
					{
						GameController.GetInstance().GetPowerUpManager().MakeAvailable( id );
					}
				}
			}
		}
	}
	
	public static BundlesInfo Load()
	{
		return ResourceManager.DeserializeFromTextFile<BundlesInfo>( "Game/BundlesInfo.txt" );
	}
}
