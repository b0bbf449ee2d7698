/*
 * Moves an enemy back and forth along one axis. It reverses whenever the next cell is blocked, but
 * a cell with the player counts as open. After each animation step it adds a cosine bob on the
 * other axis. It also tilts toward its direction of travel, and levels out when it did not move.
 */
using UnityEngine;

public sealed class TileOniDemon : TileEnemy
{
    IntVector2 _curDir = IntVector2.left;

    public float Amplitude = 0.03f;
    public float Frequency = 20f;
    public bool Horizontal = true;

    void Awake()
    {
        // Horizontal walkers start going left, vertical ones start going up.
        if (Horizontal)
        {
            _curDir = IntVector2.left;
        } else {
            _curDir = IntVector2.up;
        }
    }

    protected override IntVector2 OnResolveTilePosition()
    {
        IntVector2 newPosition = tileGridPosition;

        if (_isFrozen == false)
        {
            IntVector2 newTilePosition = controller.GetDestinationForDirection(this, _curDir);
            TileSet nextTile = controller.GetTile(newTilePosition);
            if (nextTile.HasDynamic<TilePlayer>() || CheckIfSelfCanMoveToTileSet(nextTile))
            {
                newPosition = newTilePosition;
            }
            else
            {
                if (Horizontal)
                {
                    // Only the axis in use is negated, so left (-1,0) becomes right (1,0), with no
                    // move this resolve.
                    _curDir.x *= -1;
                }
                else
                {
                    _curDir.y *= -1;
                }
            }
        }

        return newPosition;
    }

    protected override float OnKilled()
    {
        GameObject obj = ObjectPool.Instance.GetObjectForType("ExplodeRed", false);
        obj.transform.position = transform.position;
        SoundManager.PlaySfx("DE_Default/SFX/DY_Explode");

        return base.OnKilled();
    }

    protected override void OnAnimateTileFinish(Vector2 positionDelta)
    {
        if (_isFrozen == false)
        {
            // The bob is taken from global time, so it keeps going between steps. It is added to
            // the visual offset on the axis across the line of travel.
            float bobOffset = Amplitude * Mathf.Cos(Frequency * Time.time);

            if (Horizontal)
            {
                _tileVisualPositionOffsetFromSelf += new Vector2(0, bobOffset);
            }
            else
            {
                _tileVisualPositionOffsetFromSelf += new Vector2(bobOffset, 0);
            }

            float axisDelta = 0;

            if (Horizontal)
            {
                axisDelta = positionDelta.x;
            }
            else
            {
                axisDelta = positionDelta.y;
            }

            // Only the sign of movement on the travel axis matters; a zero delta stays zero.
            float signedDelta = (axisDelta == 0) ? 0 : Mathf.Sign(axisDelta);
            Vector3 eulerAngles = transform.localEulerAngles;

            if (signedDelta != 0)
            {
                if (Horizontal)
                {
                    // Moving right (delta > 0) sets yaw to -30 degrees, and moving left sets it to
                    // 30.
                    eulerAngles.y = signedDelta * -30;
                }
                else
                {
                    eulerAngles.x = signedDelta * 10;
                }

            }
            else
            {
                // With no movement, both tilt angles go back to zero.
                eulerAngles.y = 0;
                eulerAngles.x = 0;
            }


            transform.localEulerAngles = eulerAngles;
        }
    }
}
