using ObvoVan;
using UnityEngine;

public class TileBreakableWall : MonoBehaviour
{
    public void OnCollisionEnter2D(Collision2D collision)
    {
        _destroyBlock(collision);
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("Ball"))
        {
            var ball = collision.gameObject.GetComponent<Ball>();
            // The exit breaks the tile only when the ball's last applied force does not point
            // against the contact normal; otherwise the ball keeps the tile. An exit without
            // contact points has no normal to test, so it breaks the tile.
            if(collision.contacts.Length > 0 && Vector2.Dot(ball.LastForceHit.normalized, collision.contacts[0].normal) < 0)
            {
                return;
            }
        }
            

        _destroyBlock(collision);
    }

    private void _destroyBlock(Collision2D collision)
    {
        // Tiles break only while the game state machine is in the "BallMoving" state; hits in any
        // other state leave the tile intact.
        if (!Gem.HasInstance || Gem.FSM == null || Gem.FSM.CurrState == null ||
            Gem.FSM.CurrState.Name != "BallMoving")
        {
            return;
        }

        // Enter and exit can both fire for one contact, so an already hidden tile must not play
        // the sound and effect twice.
        if(!gameObject.activeSelf) return;

        if (collision.gameObject.CompareTag("Ball"))
        {
            PlayerColliderController.PlayCollideSound(Main.instance.MainSounds.SOUND_TOUCH_WALL, collision.relativeVelocity.magnitude);

            if (BMUI.CurrController is GameUIController)
            {
                ((GameUIController)BMUI.CurrController).PlayWallBrokenFX(gameObject.transform.position);
            }

            gameObject.SetActive(false);
        }
    }
}
