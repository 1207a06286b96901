using UnityEngine;

/// <summary>
/// Base for pooled attacks; any onReturn event sends every subscribed attack back to the pool.
/// </summary>
public class SpecialAttack : MonoBehaviour
{
    public int id;
    public int theme;
    public float damage;
    public TastyCastleObject.eAttackType attackType;

    protected virtual void Awake()
    {
        EventManager.Instance.onReturn += ReturnObject;
    }

    /// <summary>
    /// 오브젝트 풀로 반환하는 함수
    /// OnTriggerEnter2D 타이밍 문제 때문에 GameObject == activeSelf 처리
    /// </summary>
    public void ReturnObject()
    {
        // The check stops an object that was already returned in the same frame from being
        // returned twice.
        if (gameObject.activeSelf)
        {
            ObjectPool.Instance.ReturnObject(gameObject);
        }
    }
}
