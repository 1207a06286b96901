using UnityEngine;

/// <summary>
/// Village boss attack 2: hurts allied units and the ally castle as they come inside and pulls the
/// units toward its centre until the end of its clip calls ReturnSkill.
/// </summary>
public class BlackHole : Skill {
    public float damage;
    private Animation anim;

    protected override void Awake() {
        base.Awake();
        anim = GetComponent<Animation>();
    }

    public void Init(float damage) {
        this.damage = damage;
        anim.Play("pattern_blackhole");
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // Layer 9 holds ground units and layer 11 flying units, as for Thorn.
        if (collision.gameObject.layer == 9 || collision.gameObject.layer == (int)eLayer.PLAYERRANGE || collision.gameObject.name == "AllyCastle") {
            collision.GetComponent<TastyCastleObject>().TakeDamage(0, damage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }

    private void OnTriggerStay2D(Collider2D collision) {
        if (collision.gameObject.layer == 9 || collision.gameObject.layer == (int)eLayer.PLAYERRANGE) {
            collision.transform.position += (transform.position - collision.transform.position).normalized * Time.deltaTime * 2;
        }
    }
}
