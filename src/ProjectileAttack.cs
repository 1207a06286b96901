/*
 * Pooled projectile that flies straight from its spawn point toward a target point after turning
 * to face it on Init. It returns to the pool on its first opposing contact or once it has
 * travelled beyond range + 1. Update moves it each frame and OnTriggerEnter2D applies the hit,
 * with hitCount linking the two so one launch deals damage once. Boss projectiles instead pass
 * through everything except the collider named AllyCastle.
 */
using UnityEngine;

public class ProjectileAttack : SpecialAttack
{
    public float speed;
    public float spinSpeed;
    public bool isSpin;
    public bool isEnemy;
    public bool isBoss;

    /// <summary>
    /// Counts contacts since Init. It is reset in Init, on return and in OnDisable, so a reused
    /// projectile starts at zero.
    /// </summary>
    public int hitCount = 0;

    Vector3 startPosition;
    Vector3 targetPosition;
    float range;
    int direction;

    /// <summary>
    /// 발사체 초기화 함수
    /// </summary>
    /// <param name="theme">테마 종류</param>
    /// <param name="target">타겟 위치</param>
    /// <param name="damage">공격력</param>
    /// <param name="range">공격 범위</param>
    /// <param name="direction">발사 방향</param>
    /// <param name="layer">미사일 레이어</param>
    /// <param name="isEnemy">적 여부</param>
    public void Init(int theme, Vector3 target, float damage, float range, int direction, int layer, bool isEnemy = false)
    {
        hitCount = 0;
        this.theme = theme;
        this.startPosition = transform.position;
        this.targetPosition = target;
        // Targets on either range layer are aimed 2 units higher.
        if(layer == (int)eLayer.PLAYERRANGE || layer == (int)eLayer.ENEMYRANGE)
        {
            this.targetPosition.y += 2f;
        }
        this.damage = damage;
        this.range = range;
        // getAngle is 0 straight up and 90 straight right. A level target on the right with
        // direction 1 gives (0, 180, 0); a level target on the left with direction -1 gives angle
        // -90 and z 0, so both lie flat. Id 5 keeps a fixed pose.
        if (id != 5)
        {
            if (direction > 0)
            {
                transform.eulerAngles = new Vector3(0, 180, getAngle(transform.position.x, transform.position.y, targetPosition.x, targetPosition.y) - 90);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, -getAngle(transform.position.x, transform.position.y, targetPosition.x, targetPosition.y) - 90);
            }
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, -90f);
        }
        this.direction = direction;
        this.isEnemy = isEnemy;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 타겟까지 각도 반환 함수
    /// </summary>
    /// <param name="x1">출발 x좌표</param>
    /// <param name="y1">출발 y좌표</param>
    /// <param name="x2">도착 x좌표</param>
    /// <param name="y2">도착 y좌표</param>
    /// <returns>타겟 방향에 대한 각도</returns>
    float getAngle(float x1, float y1, float x2, float y2)
    {
        float dx = x2 - x1;
        float dy = y2 - y1;

        // The arguments are in (dx, dy) order, so the angle is measured from +y toward +x rather
        // than from +x.
        float rad = Mathf.Atan2(dx, dy);

        //라디안을 각도로 환산하기 
        float degree = rad * Mathf.Rad2Deg;


        return degree;
    }

    void Update()
    {
        // It moves along the launch-to-target direction regardless of facing and keeps going past
        // the target point. With range 5, it is returned once it is more than 6 units from its
        // start.
        this.transform.localPosition += (targetPosition - startPosition).normalized * Time.deltaTime * speed;
        if(Vector3.Distance(startPosition, transform.position) > range + 1f)
        {
            hitCount = 0;
            ReturnObject();
        }

        // A hit registered in OnTriggerEnter2D is also caught here on the next Update.
        if(hitCount > 0)
        {
            hitCount = 0;
            ReturnObject();
        }
        if (isSpin)
        {
            // It spins at 100 × spinSpeed degrees per second, decreasing z.
            this.transform.eulerAngles -= new Vector3(0f, 0f, Time.deltaTime * 100f * spinSpeed);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Player projectiles react to EnemyObject and enemy projectiles to PlayerObject; every
        // other tag is ignored.
        if ((!isEnemy && collision.CompareTag("EnemyObject")) || (isEnemy && collision.CompareTag("PlayerObject")))
        {
            if(isBoss)
            {
                if(collision.name == "AllyCastle")
                {
                    collision.GetComponent<TastyCastleObject>().TakeDamage(theme, damage, attackType, transform.position.y);
                    ReturnObject();
                }
            }
            else
            {
                // Only the first contact since Init enters this block. After the two increments
                // hitCount reads 2, so the damage below applies. Later contacts in the same frame
                // see 3 or more and only reach ReturnObject.
                hitCount++;
                if (hitCount == 1)
                {
                    hitCount++;
                    if (id == 5)
                    {
                        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY || collision.gameObject.layer == (int)eLayer.ENEMYRANGE)
                        {
                            // Item value 23 is divided by 100 before being passed, so 10 becomes
                            // 0.1.
                            collision.GetComponent<TastyCastleUnit>().TakeInstantKill(DataManager.Instance.GetItemCalculateValue(23) / 100f);
                        }
                    }
                    if (hitCount == 2)
                    {
                        collision.GetComponent<TastyCastleObject>().TakeDamage(theme, damage, attackType, transform.position.y);
                    }

                    if (id == (int)eProjectiles.Dagger)
                    {
                        if (DataManager.Instance.GetItemCalculateValue(3) > 0)
                        {
                            // Dagger poison is a share of the hit damage: damage 40 with item
                            // value 25 gives 10.
                            collision.GetComponent<TastyCastleObject>().TakePoison(damage * (DataManager.Instance.GetItemCalculateValue(3) / 100f));
                        }
                    }
                }
                ReturnObject();
            }
        }
    }

    void OnDisable()
    {
        hitCount = 0;
    }
}
