/*
 * Turns a falling boulder into a blue diamond, or a diamond into a boulder, as it drops through a
 * magic wall. Entry is allowed only from above, and only while gravity is on. The mover must also
 * be free to go on to the cell below the wall. On entry the wall plays its effects and animation.
 * On exit the mover is killed and its counterpart is inserted one cell below, already falling. Any
 * enemy in that cell is then killed.
 */
using UnityEngine;

public sealed class TileMagicWall : TileDynamic
{
    public Animator anim;
    public GameObject TriggerVFX;
    string TriggerSFX = "DE_Default/SFX/BDAud_MagicWall";
    string MagicSFX = "DE_Default/SFX/BDAud_MagicWall_Magic";

    bool _magicIsActive;

    protected override void Start()
    {
        base.Start();
        _magicIsActive = true;
    }

    public override bool CanOtherMoveIntoSelf(TileDynamic mover)
    {
        // Both the wall's own flag and the global gravity setting must be on; otherwise nothing
        // can pass.
        if (_magicIsActive && GameController.GetInstance().ApplyGravity)
        {
            // The mover is tested against the cell under the wall, since a converted tile is
            // placed there on exit.
            if (!mover.CheckIfSelfCanMoveToPosition(new IntVector2(tileGridPosition.x, tileGridPosition.y-1)))
            {
                return false;
            }
            if (mover is TileDiamond || mover is TileBoulder)
            {
                // Only a mover above the wall may enter, so tiles cannot pass through sideways or
                // from below.
                return mover.tileGridPosition.y > tileGridPosition.y;
            }
        }

        return false;
    }

    public override void OnDynamicTileExit(TileDynamic objectEntering)
    {
        TileFalling newElement = null;
        IntVector2 newPosition = new IntVector2(tileGridPosition.x,tileGridPosition.y-1);
        if (objectEntering is TileBoulder)
        {
            controller.Kill(objectEntering);
            // For a wall at (4,7) the new diamond goes to (4,6).
            newElement = controller.InsertTile(newPosition, TileId.Diamond_Blue, TileDirection._urdl) as TileFalling;
            newElement.isFalling = true;
            // The new tile's world position and transform start at the wall, not at its grid cell,
            // so it is drawn falling out of the wall.
            newElement.tileWorldPosition = tileGridPosition;
            newElement.transform.position = transform.position;
            newElement.tileWorldDirection = Vector2.down;
        }
        else if (objectEntering is TileDiamond)
        {
            controller.Kill(objectEntering);
            newElement = controller.InsertTile(newPosition, TileId.Boulder, TileDirection._urdl) as TileFalling;
            newElement.isFalling = true;
            newElement.tileWorldPosition = tileGridPosition;
            newElement.transform.position = transform.position;
            newElement.tileWorldDirection = Vector2.down;
        }


        TileSet checkTileSet = controller.GetTile(newPosition);
        // Enemies below are crushed only when a conversion actually happened.
        if (newElement != null && checkTileSet.dynamicTiles != null)
        {
            for (int i=0; i < checkTileSet.dynamicTiles.Count; i++)
            {
                if (checkTileSet.dynamicTiles[i] is TileEnemy)
                {
                    controller.Kill(checkTileSet.dynamicTiles[i]);
                }
            }
        }
    }

    public override void OnDynamicTileEnter(TileDynamic objectEntering)
    {
        // Effects fire only for the two tile kinds that the exit handler converts.
        if (objectEntering is TileBoulder || objectEntering is TileDiamond)
        {
            if (TriggerVFX != null)
            {
                TriggerVFX.GetComponent<ParticleSystem>().Play();
            }
            SoundManager.PlaySfx(TriggerSFX);
            SoundManager.PlaySfx(MagicSFX, .6f);
            anim.SetTrigger("Begin");
        }
    }
}
