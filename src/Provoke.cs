/*
 * Trigger area that, when a collider on the BT_ENEMY or ENEMYRANGE layer enters it, calls TakeAgro
 * on that collider's TastyCastleUnit with the assigned unit.
 */
using UnityEngine;

public class Provoke : MonoBehaviour
{
    public TastyCastleUnit unit;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY || collision.gameObject.layer == (int)eLayer.ENEMYRANGE)
        {
            collision.GetComponent<TastyCastleUnit>().TakeAgro(unit);
        }
    }
}
