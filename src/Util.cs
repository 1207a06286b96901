using UnityEngine;

/// <summary>
/// Declares only a private Coroutine field and no methods.
/// </summary>
public class Util : MonoBehaviour
{
    private Coroutine fadeRoutine;
}
