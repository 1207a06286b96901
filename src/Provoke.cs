using UnityEngine;

/// <summary>
/// Trigger area that makes layer 10 and 12 units turn their aggro onto this unit.
/// </summary>
public class Provoke : MonoBehaviour
{
    public TastyCastleUnit unit;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 10 || collision.gameObject.layer == 12)
        {
            collision.GetComponent<TastyCastleUnit>().TakeAgro(unit);
        }
    }
}
