using UnityEngine;

public class TileDiamond : TileFalling
{
	// The player walks in to collect it.
	public override bool CanOtherMoveIntoSelf(TileDynamic mover)
	{
		return mover is TilePlayer;
	}

	public override void OnDynamicTileEnter(TileDynamic other)
	{
		if (other is TilePlayer)
		{
			controller.CollectDiamond(this);
		}
	}
}
