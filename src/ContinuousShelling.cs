/*
 * Launches a bomb on a ballistic arc toward a target point and damages non-boss enemies it
 * touches. Init resets the bomb's animation to its first frame, sets damage and blast scale,
 * places the body and gives it the launch velocity from GetVelocity. Update stops the body and
 * plays the blast once the bomb's x passes the target's x. That check compares x only, so it
 * relies on the target lying to the right of the start.
 */
using UnityEngine;

public class ContinuousShelling : Skill
{
    private Vector3 targetPosition;

    private Rigidbody2D rigidbody2d;
    private Animation anim;

    public float attackDamage;
    public float range;

    protected override void Awake()
    {
        base.Awake();

        rigidbody2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animation>();
    }

    public void Init(Vector3 startPosition, Vector3 targetPosition)
    {
        // Play, then Stop, then sampling the enabled clip poses the object at the clip's first
        // frame without running it, so a reused bomb starts in its unexploded pose.
        anim.Play("skill_bomb");
        anim.Stop();
        anim["skill_bomb"].enabled = true;
        anim.Sample();
        anim["skill_bomb"].enabled = false;

        // Dividing by 100.0f keeps the percentage as a float; for example, values 200 and 150 give
        // 200 × 1.5 = 300 damage.
        attackDamage = DataManager.Instance.GetSkillCalculateValueByInt(1) * (DataManager.Instance.GetSkillCalculateValueByInt(11) / 100.0f);
        transform.Find("pung").localScale = Vector3.one * range;

        transform.Find("bomb").gameObject.SetActive(true);

        // The stored target has z set to 0, but GetVelocity below receives the parameter with its
        // original z.
        this.targetPosition = new Vector3(targetPosition.x, targetPosition.y, 0);
        transform.localPosition = startPosition;

        rigidbody2d.gravityScale = 1;
        // 20 is the launch angle in degrees.
        Vector3 velocity = GetVelocity(transform.position, targetPosition, 20);
        SetVelocity(velocity);
    }

    private void Update()
    {

        if (transform.position.x > targetPosition.x)
        {
            SetVelocity(Vector3.zero);

            // Gravity is still 1 only on the first frame past the target, so the sound plays once
            // per launch.
            if (rigidbody2d.gravityScale != 0)
                EventManager.Instance.onPlaySound(22);

            rigidbody2d.gravityScale = 0;
            anim.Play("skill_bomb");
        }
    }

    // https://gamedev.stackexchange.com/questions/135206/how-to-shoot-a-projectile-at-a-target-that-travels-perpendicular-to-the-shooter
    private Vector3 GetVelocity(Vector3 currentPos, Vector3 targetPos, float initialAngle)
    {
        // Solves the launch speed for a fixed angle a: speed = sqrt(g·x² / (2(x·tan a + y))) / cos
        // a, where x is the horizontal distance and y is how far the start sits above the target.
        // The formula needs x·tan a + y > 0.
        float ang = initialAngle * Mathf.Deg2Rad;
        Vector3 targetPosXZ = new Vector3(targetPos.x, 0, targetPos.z);
        Vector3 pointPosXZ = new Vector3(currentPos.x, 0, currentPos.z);

        float x = Vector3.Distance(targetPosXZ, pointPosXZ);
        float y = currentPos.y - targetPos.y;

        // Example: a = 20°, x = 10, y = 0 and g ≈ 9.81 give sqrt(490.5 / 3.64) / 0.94 ≈ 12.35,
        // split into about 4.22 upward and 11.61 forward.
        float speed = 1 / Mathf.Cos(ang) * Mathf.Sqrt(0.5f * Physics.gravity.magnitude * Mathf.Pow(x, 2) / (x * Mathf.Tan(ang) + y));
        Vector3 velocity = new Vector3(0, speed * Mathf.Sin(ang), speed * Mathf.Cos(ang));
        
        // The velocity is built along +z and then turned about y toward the target; for a target
        // straight to the right the turn is 90°, which moves the forward part into +x. Rigidbody2D
        // keeps only x and y.
        float angleBetweenObjects = Vector3.Angle(Vector3.forward, targetPosXZ - pointPosXZ) * ((targetPos.x > currentPos.x) ? 1 : -1);
        
        Vector3 resultVelocity = Quaternion.AngleAxis(angleBetweenObjects, Vector3.up) * velocity;
        
        return resultVelocity;
    }

    private void SetVelocity(Vector3 velocity)
    {
        rigidbody2d.velocity = velocity;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Tagged enemies off the BOSS layer take attackDamage as POISON, and they need a
        // TastyCastleObject component.
        if (collision.CompareTag("EnemyObject") && collision.gameObject.layer != (int)eLayer.BOSS)
        {
            collision.GetComponent<TastyCastleObject>().TakeDamage((int)eTheme.POISON, attackDamage);
        }
    }
}
