/*
 * Places a field that pulls enemy units and bosses toward its centre. Init sets the duration and
 * scale from data and resets the timer. Update stops the particles one second before the end,
 * plays the removal animation once time runs out, and spins the inner sphere every frame.
 */
using UnityEngine;

public class GravitySkill : Skill
{
    public float range;
    public float duration;

    private float elapsedTime;

    private GameObject gravitySphere;
    private Animation anim;
    public ParticleSystem particle;

    protected override void Awake()
    {
        base.Awake();

        gravitySphere = transform.Find("gra2").gameObject;
        anim = GetComponent<Animation>();
    }

    public void Init(Vector3 setPosition)
    {
        duration = DataManager.Instance.GetSkillCalculateValueByFloat(16);
        // Scale example: range 2 with item value 25 gives 1.2 × 2 × 1.25 = 3.
        transform.localScale = Vector3.one * 1.2f *range * (1 + DataManager.Instance.GetItemCalculateValue(41) / 100.0f);
        
        setPosition.z = 0;

        // The field is lifted 0.45 above the given point.
        setPosition.y += 0.45f;
        transform.position = setPosition;

        elapsedTime = 0;
    }

    // 이펙트가 지정된 지속시간을 넘으면 이펙트 삭제
    private void Update()
    {
        elapsedTime += Time.deltaTime;

        // With a duration of 5, the particles stop at 4 seconds and the removal animation starts
        // at 5 if no animation is playing.
        if (elapsedTime >= duration - 1 && particle.isPlaying)
        {
            particle.Stop();
        }
        if (elapsedTime >= duration && !anim.isPlaying)
        {
            anim.Play("skill_gravityremove");
        }

        gravitySphere.transform.Rotate(Vector3.forward);
    }

    // 유닛 중심 방향으로 이동시키기
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY || collision.gameObject.layer == (int)eLayer.BOSS)
        {
            // Each target inside moves 2 units per second toward the centre, whatever its
            // distance.
            collision.transform.position += (transform.position - collision.transform.position).normalized * Time.deltaTime * 2;
        }
    }
}
