/*
 * Lays a mine that reacts to enemy units by playing either a recycle animation or a normal
 * detonation animation. Init computes the damage and restores the sprite, collider and hidden
 * explosion for reuse. Explosion shows the child MineExplosion with that damage, and RecycleMine
 * hides it again.
 */
using System;
using UnityEngine;

public class Mine : Skill
{
    public bool isDistruct;
    public SpriteRenderer sprite;
    public float attackDamage;

    private BoxCollider2D collider2d;
    private Animation anim;
    public MineExplosion explosion;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animation>();
        collider2d = GetComponent<BoxCollider2D>();

    }

    public void Init(Vector3 setPosition)
    {
        
        // This is the same float formula as the bomb's, using data key 14 as the percentage; for
        // example, 200 × 0.8 = 160.
        attackDamage = DataManager.Instance.GetSkillCalculateValueByInt(1) * (DataManager.Instance.GetSkillCalculateValueByInt(14) / 100.0f);
        explosion.gameObject.SetActive(false);
        sprite.enabled = true;
        sprite.color = Color.white;
        collider2d.enabled = true;

        Debug.Log(sprite.sprite.name);

        setPosition.z = 0;
        transform.position = setPosition;
        isDistruct = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY && !isDistruct)
        {
            EventManager.Instance.onPlaySound(2);
            // The roll is uniform from 0.1 to 100.1, so an item value of 30 picks recycling about
            // 30% of the time, and a value below 0.1 never does.
            float roll = UnityEngine.Random.Range(0.1f, 100.1f);
            if (roll <= DataManager.Instance.GetItemCalculateValue(39))
            {
                anim.Play("skill_mine_recycle");
            }
            else
            {
                anim.Play("skill_mine");
            }
        }
    }

    public void Explosion()
    {
        explosion.gameObject.SetActive(true);
        explosion.Init(attackDamage);
    }

    public void RecycleMine()
    {
        explosion.gameObject.SetActive(false);

    }
}
