/*
 * Skill area that slows enemy units standing in it for a duration read from skill data, then plays
 * its removal clip.
 */
using UnityEngine;

public class Slow : Skill
{
    public float range;
    public float duration;

    /// <summary>
    /// It is reset in Init so a reused object counts from zero.
    /// </summary>
    float elapsedTime = 0;

    Animation anim;

    protected override void Awake()
    {
        base.Awake();
        anim = gameObject.GetComponent<Animation>();
    }

    public void Init(Vector3 setPosition)
    {
        elapsedTime = 0;
        duration = DataManager.Instance.GetSkillCalculateValueByFloat(12);
        // The scale is 0.2 × range, widened by the item 37 percentage; range 5 with value 20 gives
        // 1.2.
        transform.localScale = Vector3.one * 0.2f * range * (1f + (DataManager.Instance.GetItemCalculateValue(37) / 100f));
        setPosition.z = 0f;
        transform.position = setPosition;
    }

    void Start()
    {

    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
        // The removal clip starts on the first frame past the duration on which no clip is
        // playing.
        if(elapsedTime >= duration && !anim.isPlaying)
        {
            anim.Play("skill_slowremove");
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.layer == (int)eLayer.BT_ENEMY)
        {
            // TakeSlow is called on every physics step an enemy stays inside, not only once on
            // entry.
            collision.GetComponent<TastyCastleUnit>().TakeSlow();
        }
    }
}
