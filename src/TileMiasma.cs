/*
 * Drives a floating enemy that rises by one cell once the space above has stayed open long enough.
 * Each position resolve adds frame time to a hover timer, and a blocked cell above resets it. The
 * enemy kills any player or enemy it touches unless it is frozen or already dead. When frozen it
 * can be entered only by pushers.
 */
using UnityEngine;

public sealed class TileMiasma : TileEnemy
{
    float _groundEmptyTime;

    public float maxHoverTime = 0.25f;


    string FloatAudio = "DE_Default/SFX/BDAud_Miasma_Rise_01";

    protected override IntVector2 OnResolveTilePosition()
    {
        IntVector2 newPosition = tileGridPosition;
        if (_isFrozen == false)
        {
            // A higher speed shortens the wait, e.g. 0.25 / 2 = 0.125 seconds.
            float maxHoverTimeAdjusted = maxHoverTime / SpeedMultiplier;
            IntVector2 upTilePosition = controller.GetDestinationForDirection(this, IntVector2.up);
            TileSet nextTile = controller.GetTile(upTilePosition);
            // A cell holding an enemy counts as open here.
            if (nextTile.HasDynamic<TileEnemy>() || CheckIfSelfCanMoveToTileSet(nextTile))
            {
                _groundEmptyTime += Time.deltaTime;
                if (_groundEmptyTime > maxHoverTimeAdjusted)
                {
                    newPosition = upTilePosition;
                    
                    // The timer is not reset after a move, so it stays over the limit while the
                    // way is clear. The sound plays only on the frame the timer first crosses the
                    // limit.
                    if (_groundEmptyTime - Time.deltaTime <= maxHoverTimeAdjusted)
                        SoundManager.PlaySfx(FloatAudio);
                }
            }
            else // something blocking, reset the ground timer
            {
                _groundEmptyTime = 0;
            }
        }

        return newPosition;
    }

    protected override void OnTriggerEnter(Collider other)
    {
        if (IsFrozen == false && _killed == false)
        {
            TilePlayer player = other.gameObject.GetComponent<TilePlayer>();
            controller.Kill(player, this);
            TileEnemy enemy = other.gameObject.GetComponent<TileEnemy>();
            controller.Kill(enemy, this);
        }
    }

    protected override float OnKilled()
    {
        GameObject obj = ObjectPool.Instance.GetObjectForType("VFX_MiasmaPoof", false);
        obj.transform.position = transform.position;

        return base.OnKilled();
    }

    public override bool CanOtherMoveIntoSelf(TileDynamic mover)
    {
        if (mover != null)
        {
            if (IsFrozen == true)
            {
                // While not frozen, any non-null mover may enter.
                return mover.isPusher;
            }

            return true;
        }

        return false;
    }
}
