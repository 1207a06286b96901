/*
 * Pooled area attack that replays its animation whenever enabled and damages opposing objects
 * whose colliders enter its box collider. Init sets theme, damage and facing, and for some ids
 * scales the area by an item percentage; the second overload also stores a target object. The
 * collider is disabled in Awake and enableCollider has no caller in this class, so damage depends
 * on something outside it switching the collider on. OnTriggerEnter2D is virtual so subclasses can
 * add effects on contact.
 */
using UnityEngine;

public class SplashAttack : SpecialAttack
{
    public bool isEnemy;
    public bool isFly;

    Animation anim;
    string animationName;
    BoxCollider2D magicCollider;

    GameObject targetObject;

    protected override void Awake()
    {
        base.Awake();
        magicCollider = transform.GetComponent<BoxCollider2D>();
        disableCollider();
        anim = transform.GetComponent<Animation>();
        // This keeps the name of the last state iterated, so with a single clip it is that clip
        // which OnEnable replays.
        foreach (AnimationState states in anim)
        {
            animationName = states.name;
        }
    }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    /// <param name="theme">테마 종류</param>
    /// <param name="damage">데미지</param>
    /// <param name="direction">방향</param>
    public void Init(int theme, float damage, int direction)
    {
        // A splash whose x is below 10 is returned to the pool here.
        if(transform.position.x < 10)
        {
            ReturnObject();
        }
        this.theme = theme;
        this.damage = damage;
        // A positive direction gives rotation zero; zero or negative turns it 180 about y.
        if (direction > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = Vector3.up * 180f;
        }
        // Ids 0, 2, 4 and 9 scale uniformly by 1 plus the item percentage, so value 30 gives 1.3;
        // other ids keep whatever scale they already had.
        switch (id)
        {
            // 박격포 강화 수식
            case 0:
                transform.localScale = Vector3.one * (1f + DataManager.Instance.GetItemCalculateValue(6) / 100f);
                break;
            // 독가스 강화 수식
            case 2:
                transform.localScale = Vector3.one * (1f + DataManager.Instance.GetItemCalculateValue(14) / 100f);
                break;
            // 불기둥 강화 수식
            case 4:
                transform.localScale = Vector3.one * (1f + DataManager.Instance.GetItemCalculateValue(22) / 100f);
                break;
            // 다이너마이트 강화 수식
            case 9:
                transform.localScale = Vector3.one * (1f + DataManager.Instance.GetItemCalculateValue(15) / 100f);
                break;
        }
    }

    /// <summary>
    /// 초기화 함수 ( 몬스터 점액 투척 )
    /// </summary>
    /// <param name="theme">테마 종류</param>
    /// <param name="damage">데미지</param>
    /// <param name="direction">방향</param>
    /// <param name="targetObject">타겟 오브젝트</param>
    public void Init(int theme, float damage, int direction, GameObject targetObject)
    {
        this.theme = theme;
        this.damage = damage;
        if (direction > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = Vector3.up * 180f;
        }

        // Unlike the other overload, this one does no position check and no scaling.
        this.targetObject = targetObject;
    }

    void enableCollider()
    {
        magicCollider.enabled = true;
    }

    void disableCollider()
    {
        magicCollider.enabled = false;
    }

    void OnEnable()
    {
        anim.Play(animationName);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if ((collision.CompareTag("EnemyObject") && !isEnemy) || (collision.CompareTag("PlayerObject") && isEnemy))
        {
            // Splashes without isFly skip targets on the two range layers.
            if (!isFly && (collision.gameObject.layer == (int)eLayer.PLAYERRANGE || collision.gameObject.layer == (int)eLayer.ENEMYRANGE))
            {
                return;
            }
            collision.GetComponent<TastyCastleObject>().TakeDamage(theme, damage, attackType, transform.position.y);
            // Id 3 also slows BT_ENEMY units when item 30 is nonzero, scaling 3 by that
            // percentage: value 50 gives 4.5.
            if (id == 3)
            {
                if(collision.gameObject.layer == (int)eLayer.BT_ENEMY && DataManager.Instance.GetItemCalculateValue(30) != 0)
                {
                    collision.GetComponent<TastyCastleUnit>().AttackSlow(3f * (1f + DataManager.Instance.GetItemCalculateValue(30) / 100f));
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // 다이너마이트에 부딪힌 상대면 밀려나게
        if (id == 105 && collision.gameObject.layer == 9)
        {
            // Only a splash with id 105 pushes objects on layer 9 leftward, at 6 units per second,
            // while their local x is at least -3.72.
            if (collision.transform.localPosition.x >= -3.72f)
            {
                collision.transform.position += Vector3.left * Time.deltaTime * 6f;
            }
        }
    }

    /// <summary>
    /// 효과음 사운드 재생 함수
    /// </summary>
    /// <param name="index"></param>
    public void PlaySfx(int index)
    {
        // Passes the index unchanged to the sound event.
        EventManager.Instance.onPlaySound(index);
    }
}
