/*
 * Support-shelling bomb, launched on a ballistic arc toward a chosen point, that halts once it
 * passes the target's x and plays its explosion clip. Init resets the clip, computes damage and
 * blast size from skill and item data, then gives the velocity from GetVelocity to the
 * Rigidbody2D. Update watches for the x crossing, and the trigger damages enemies the bomb
 * touches.
 */
using UnityEngine;

public class Supportshelling : Skill
{
    public GameObject particle;
    public float attackDamage;
    public float range;

    Vector3 targetPosition;

    Rigidbody2D rigidbody2d;

    Animation anim;

    protected override void Awake()
    {
        base.Awake();
        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animation>();
    }

    public void Init(Vector3 startPosition, Vector3 targetPosition)
    {
        // Play, Stop, enable, Sample and disable pose the object at the clip's starting frame
        // without leaving the clip running, so a reused bomb starts unexploded.
        anim.Play("skill_bomb");
        anim.Stop();
        anim["skill_bomb"].enabled = true;
        anim.Sample();
        anim["skill_bomb"].enabled = false;
        // Damage is skill value 1 scaled by the skill value 7 percentage: 200 at 50 gives 100.
        attackDamage = DataManager.Instance.GetSkillCalculateValueByInt(1) * (DataManager.Instance.GetSkillCalculateValueByInt(7) / 100f);
        // The blast visual and the particle share the size range × (1 + item 32 / 100); range 2
        // with value 25 gives 2.5.
        transform.Find("pung").localScale = Vector3.one * range * (1f + (DataManager.Instance.GetItemCalculateValue(32) / 100f));
        particle.transform.localScale = Vector3.one * range * (1f + (DataManager.Instance.GetItemCalculateValue(32) / 100f));
        transform.Find("bomb").gameObject.SetActive(true);
        this.targetPosition = new Vector3(targetPosition.x, targetPosition.y, 0);
        // The start point is set as a local position, while the velocity below is computed from
        // the resulting world position.
        transform.localPosition = startPosition;
        rigidbody2d.gravityScale = 1f;
        Vector3 velocity = GetVelocity(transform.position, targetPosition, 20f);
        SetVelocity(velocity);
    }

    void Start()
    {
    }

    void Update()
    {
        // Flight ends once x passes the target's x, whatever the height. The sound plays only on
        // the first such frame, because gravityScale is zero after it.
        if (transform.position.x > targetPosition.x)
        {
            if (rigidbody2d.gravityScale != 0)
            {
                EventManager.Instance.onPlaySound(22);
            }
            SetVelocity(Vector3.zero);
            rigidbody2d.gravityScale = 0f;
            anim.Play("skill_bomb");
        }
    }

    /// <summary>
    /// 포물선 속도 반환
    /// </summary>
    /// <param name="currentPos">현재 위치</param>
    /// <param name="targetPos">목표 위치</param>
    /// <param name="initialAngle">각도</param>
    /// <returns></returns>
    Vector3 GetVelocity(Vector3 currentPos, Vector3 targetPos, float initialAngle)
    {
            // With gravity 9.81, a 20 degree angle, distance 10 and equal heights, the speed is
            // 12.36, split into 4.23 up and 11.61 forward. If distance × tan(angle) + yOffset is
            // zero or negative, the square root gives NaN.
            float gravity = Physics.gravity.magnitude;
            // Convert angle to radians
            float angle = initialAngle * Mathf.Deg2Rad;

            // Create vector without y-component to get horizontal distance
            // between two objects
            Vector3 targetXZ = new Vector3(targetPos.x, 0, targetPos.z);
            Vector3 currentXZ = new Vector3(currentPos.x, 0, currentPos.z);
            float distance = Vector3.Distance(targetXZ, currentXZ);

            // calculate vertical distance between two objects
            float yOffset = currentPos.y - targetPos.y;

            // Frist calculate the horizontal component of velocity,
            // then coordinate y-axis componeent
            float initialVelocity = (1 / Mathf.Cos(angle))
                * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(distance, 2))
                / (distance * Mathf.Tan(angle) + yOffset));

            // tweak shooting vector into the direction we want
            Vector3 velocity = new Vector3(
                                    0,
                                    initialVelocity * Mathf.Sin(angle),
                                    initialVelocity * Mathf.Cos(angle));

            // Calculate the rotation Y-angle of the velocity.
            float heading = Vector3.Angle(Vector3.forward, (targetXZ - currentXZ)) * (targetPos.x > currentPos.x ? 1 : -1);
            // heading is the angle from forward to the horizontal offset, signed by x. For a
            // target along the x axis it is ±90, which turns the forward part into ±x, giving for
            // example (11.61, 4.23, 0).
            Vector3 fireDir = Quaternion.AngleAxis(heading, Vector3.up) * velocity;
            return fireDir;
    }

    /// <summary>
    /// 속도 설정 함수
    /// </summary>
    /// <param name="velocity">추가되는 속도</param>
    void SetVelocity(Vector3 velocity)
    {
        rigidbody2d.velocity = velocity;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Each EnemyObject not on the ENEMYRANGE layer takes poison-theme damage of type NONE,
        // once per entry.
        if(collision.CompareTag("EnemyObject") && collision.gameObject.layer != (int)eLayer.ENEMYRANGE)
        {
            collision.GetComponent<TastyCastleObject>().TakeDamage((int)eTheme.POISON, attackDamage, TastyCastleObject.eAttackType.NONE);
        }
    }
}
