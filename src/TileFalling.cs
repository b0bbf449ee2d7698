using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boulders and diamonds: they drop into free cells below while gravity applies, and one still
/// falling kills the player or enemy it lands on.
/// </summary>
public class TileFalling : TileDynamic
{
	public bool isFalling;

	protected override IntVector2 OnResolveTilePosition()
	{
		if (!controller.ApplyGravity)
		{
			return tileGridPosition;
		}

		IntVector2 below = controller.GetDestinationForDirection(this, IntVector2.down);
		if (CheckIfSelfCanMoveToPosition(below))
		{
			isFalling = true;
			return below;
		}

		if (isFalling)
		{
			isFalling = false;
			TileSet landedOn = controller.GetTile(below);
			if (landedOn.dynamicTiles != null)
			{
				List<TileDynamic> hit = new List<TileDynamic>(landedOn.dynamicTiles);
				for (int i = 0; i < hit.Count; i++)
				{
					if (hit[i] is TilePlayer || hit[i] is TileEnemy)
					{
						controller.Kill(hit[i], this);
					}
				}
			}
		}
		return tileGridPosition;
	}
}
