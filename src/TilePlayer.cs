using UnityEngine;

/// <summary>
/// The miner. Moves one cell per step while an arrow key is held, digs, collects and pushes.
/// </summary>
public class TilePlayer : TileDynamic
{
	void Awake()
	{
		isPusher = true;
	}

	protected override void Start()
	{
		base.Start();
		// character bonus "move" is a percentage of the normal speed
		SpeedMultiplier = controller.GetCharacterBonus("move", 100) / 100.0f;
	}

	// Enemies may move into the player's cell (and kill it on contact); nothing else may.
	public override bool CanOtherMoveIntoSelf(TileDynamic mover)
	{
		return mover is TileEnemy;
	}

	protected override IntVector2 OnResolveTilePosition()
	{
		IntVector2 direction = IntVector2.zero;
		if (InputCtrl.GetKey("up"))
		{
			direction = IntVector2.up;
		}
		else if (InputCtrl.GetKey("down"))
		{
			direction = IntVector2.down;
		}
		else if (InputCtrl.GetKey("left"))
		{
			direction = IntVector2.left;
		}
		else if (InputCtrl.GetKey("right"))
		{
			direction = IntVector2.right;
		}
		if (direction == IntVector2.zero)
		{
			return tileGridPosition;
		}

		IntVector2 newPosition = controller.GetDestinationForDirection(this, direction);
		TileSet nextTile = controller.GetTile(newPosition);
		TileBoulder boulder = null;
		if (nextTile.dynamicTiles != null)
		{
			for (int i = 0; i < nextTile.dynamicTiles.Count; i++)
			{
				if (nextTile.dynamicTiles[i] is TileBoulder)
				{
					boulder = (TileBoulder)nextTile.dynamicTiles[i];
				}
			}
		}
		if (boulder != null)
		{
			boulder.Push(direction);
		}

		if (CheckIfSelfCanMoveToTileSet(nextTile))
		{
			return newPosition;
		}
		return tileGridPosition;
	}
}
