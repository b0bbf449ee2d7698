using UnityEngine;

public class TileBoulder : TileFalling
{
	/// <summary>
	/// The player pushes a resting boulder sideways into a free cell.
	/// </summary>
	public bool Push(IntVector2 direction)
	{
		if (direction.y != 0 || isFalling || IsMoving())
		{
			return false;
		}
		IntVector2 newPosition = controller.GetDestinationForDirection(this, direction);
		if (!CheckIfSelfCanMoveToPosition(newPosition))
		{
			return false;
		}
		controller.MoveTile(this, newPosition);
		return true;
	}
}
