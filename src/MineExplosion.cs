/*
 * Explosion child of a mine: Init stores the damage, plays a sound and the explosion animation,
 * and any non-boss enemy collider that enters takes that damage as POISON.
 */
using UnityEngine;

public class MineExplosion : MonoBehaviour
{
    public float attackDamage;
    public Animation anim;

    public void Init(float attackDamage)
    {
        EventManager.Instance.onPlaySound(15);
        this.attackDamage = attackDamage;
        anim.Play("skill_mine_explosion");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("EnemyObject") && collision.gameObject.layer != (int)eLayer.BOSS)
        {
            collision.GetComponent<TastyCastleObject>().TakeDamage((int)eTheme.POISON, attackDamage);
        }
    }
}
