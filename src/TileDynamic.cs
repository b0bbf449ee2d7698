using UnityEngine;

/// <summary>
/// Base of every grid object that moves or acts. While the level runs GameController steps it each
/// frame: resting on its cell it asks OnResolveTilePosition where to go, then it slides towards
/// its cell.
/// </summary>
public class TileDynamic : MonoBehaviour
{
	public IntVector2 tileGridPosition;
	public Vector2 tileWorldPosition;
	public Vector2 tileWorldDirection;
	public bool isPusher;
	public float moveSpeed = 5.0f;			// cells per second

	protected GameController controller;
	protected bool _killed;
	protected float SpeedMultiplier = 1.0f;
	protected Vector2 _tileVisualPositionOffsetFromSelf;

	public bool IsKilled {
		get { return _killed; }
	}

	public void Init(GameController owner, IntVector2 cell)
	{
		controller = owner;
		tileGridPosition = cell;
		tileWorldPosition = cell;
		tileWorldDirection = Vector2.zero;
	}

	protected virtual void Start()
	{
		// Colliders smaller than a cell, so only tiles sharing a cell touch.
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			box.size = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	public bool IsMoving()
	{
		return tileWorldPosition != tileGridPosition;
	}

	/// <summary>
	/// One frame: pick the next cell when resting, then slide towards the cell.
	/// </summary>
	public void Step(float deltaTime)
	{
		if (!IsMoving())
		{
			IntVector2 newPosition = OnResolveTilePosition();
			if (newPosition != tileGridPosition && !_killed)
			{
				controller.MoveTile(this, newPosition);
			}
		}
		if (_killed)
		{
			return;
		}

		Vector2 target = tileGridPosition;
		Vector2 toTarget = target - tileWorldPosition;
		float distance = moveSpeed * SpeedMultiplier * deltaTime;
		Vector2 positionDelta = toTarget;
		if (toTarget.magnitude <= distance)
		{
			tileWorldPosition = target;
		}
		else
		{
			positionDelta = toTarget.normalized * distance;
			tileWorldPosition += positionDelta;
		}

		_tileVisualPositionOffsetFromSelf = Vector2.zero;
		OnAnimateTileFinish(positionDelta);
		Vector2 visual = tileWorldPosition + _tileVisualPositionOffsetFromSelf;
		transform.position = new Vector3(visual.x, visual.y, transform.position.z);
	}

	public bool CheckIfSelfCanMoveToPosition(IntVector2 position)
	{
		return CheckIfSelfCanMoveToTileSet(controller.GetTile(position));
	}

	protected bool CheckIfSelfCanMoveToTileSet(TileSet tileSet)
	{
		switch (tileSet.staticTile)
		{
		case TileId.Empty:
			break;
		case TileId.Dirt:
		case TileId.Token:
			// only the player digs dirt and picks up chests
			if (!isPusher)
			{
				return false;
			}
			break;
		case TileId.Exit:
			if (!isPusher || !controller.IsExitOpen())
			{
				return false;
			}
			break;
		default:
			return false;
		}

		if (tileSet.dynamicTiles != null)
		{
			for (int i = 0; i < tileSet.dynamicTiles.Count; i++)
			{
				if (tileSet.dynamicTiles[i] != this && !tileSet.dynamicTiles[i].CanOtherMoveIntoSelf(this))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Death entry for the grid owner: runs OnKilled and returns the seconds until the object goes.
	/// </summary>
	public float Die()
	{
		_killed = true;
		return OnKilled();
	}

	public virtual bool CanOtherMoveIntoSelf(TileDynamic mover)
	{
		return false;
	}

	public virtual void OnDynamicTileEnter(TileDynamic other)
	{
	}

	public virtual void OnDynamicTileExit(TileDynamic other)
	{
	}

	protected virtual IntVector2 OnResolveTilePosition()
	{
		return tileGridPosition;
	}

	protected virtual void OnAnimateTileFinish(Vector2 positionDelta)
	{
	}

	protected virtual float OnKilled()
	{
		return 0.0f;
	}
}
