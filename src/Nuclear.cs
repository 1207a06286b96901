/*
 * Drops a nuclear strike at a given x with y 0. Every PlayerObject or EnemyObject collider that
 * enters takes a GRAVITY hit, which TastyCastleObject turns into a share of max hp instead of the
 * flat 500. PlayWarning and PlayExplosion only play sounds.
 */
using UnityEngine;

public class Nuclear : Skill
{
    private Animation anim;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animation>();
    }

    public void Init(float xPos)
    {
        transform.position = new Vector3(xPos, 0, 0);
        anim.Play("skill_nuclear");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PlayerObject") || collision.CompareTag("EnemyObject"))
        {
            collision.GetComponent<TastyCastleObject>().TakeDamage((int)eTheme.GRAVITY, 500);
        }
    }

    public void PlayWarning()
    {
        EventManager.Instance.onPlaySound(18);
    }

    public void PlayExplosion()
    {
        EventManager.Instance.onPlaySound(19);
    }
}
