/*
 * Pushes a coin away from any of the thirteen named blocker objects it touches, with a force of
 * size 10 along the line from the blocker to the coin.
 */
using UnityEngine;

public class CoinCtrl : MonoBehaviour {

    private Rigidbody2D mRigidbody2D;

	void Start () {
        mRigidbody2D = GetComponent<Rigidbody2D>();
    }
	
	void Update () {
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (IsCollisionEnterFoot(collision))
        {
            // tran points from the coin to the blocker, and negating it points away. Example:
            // blocker at (2,0) and coin at (0,0) give tran (2,0) and force (-10,0).
            Vector2 tran = collision.transform.position - transform.position;
            Vector2 force = new Vector2(-tran.normalized.x, -tran.normalized.y) * 10;
            // In ForceMode2D.Force the force is scaled by the physics step, so a single call gives
            // a small push.
            mRigidbody2D.AddForce(force, ForceMode2D.Force);
        }
    }

    private bool IsCollisionEnterFoot(Collision2D collision)
    {
        // Names must match exactly, unlike the Contains matching elsewhere, so only footPC2D_1
        // through footPC2D_13 count.
        if (collision.gameObject.name == "footPC2D_1" || collision.gameObject.name == "footPC2D_2" || collision.gameObject.name == "footPC2D_3" ||
            collision.gameObject.name == "footPC2D_4" || collision.gameObject.name == "footPC2D_5" || collision.gameObject.name == "footPC2D_6" ||
            collision.gameObject.name == "footPC2D_7" || collision.gameObject.name == "footPC2D_8" || collision.gameObject.name == "footPC2D_9" ||
            collision.gameObject.name == "footPC2D_10" || collision.gameObject.name == "footPC2D_11" || collision.gameObject.name == "footPC2D_12" ||
            collision.gameObject.name == "footPC2D_13")
        {
            return true;
        }
        return false;
    }
}
