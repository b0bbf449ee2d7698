using UnityEngine;

/// <summary>
/// Base of the enemies. Touching the player kills it; the StopTime power-up freezes them.
/// </summary>
public class TileEnemy : TileDynamic
{
	protected bool _isFrozen;

	public bool IsFrozen {
		get { return _isFrozen; }
	}

	public void SetFrozen(bool frozen)
	{
		_isFrozen = frozen;
	}

	// Only the player walks into an enemy's cell (and dies there unless it is frozen).
	public override bool CanOtherMoveIntoSelf(TileDynamic mover)
	{
		return mover != null && mover.isPusher;
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if (_isFrozen == false && _killed == false)
		{
			controller.Kill(other.gameObject.GetComponent<TilePlayer>(), this);
		}
	}
}
