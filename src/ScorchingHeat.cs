/*
 * Creates a heat zone that tracks enemies inside it and burns them whenever TakeHeatDamage runs.
 * The trigger callbacks keep unitList current for BT_ENEMY units, and an enemy castle or boss that
 * enters is stored as otherObject. Init clears both so a reused zone starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScorchingHeat : Skill
{
    public float range;
    public float damage;
    public float duration;

    private float elapsedTime;

    private List<TastyCastleUnit> unitList;
    private Animation anim;
    private TastyCastleOtherObject otherObject;

    protected override void Awake()
    {
        base.Awake();

        unitList = new List<TastyCastleUnit>();
        anim = GetComponent<Animation>();
    }

    public void Init(Vector3 setPosition)
    {
        unitList.Clear();
        otherObject = null;

        // Example: base 200 and percentage 60 give 120 damage per call.
        damage = DataManager.Instance.GetSkillCalculateValueByFloat(1) * (DataManager.Instance.GetSkillCalculateValueByInt(13) / 100.0f);
        // Scale example: range 2 and item value 20 give 1.5 × 2 × 1.2 = 3.6.
        transform.localScale = Vector3.one * 1.5f * range * (1 + DataManager.Instance.GetItemCalculateValue(38) / 100.0f);

        setPosition.z = 0;
        transform.position = setPosition;
        elapsedTime = 0;

        anim.Play("skill_heat");
    }

    public void TakeHeatDamage()
    {
        EventManager.Instance.onPlaySound(13);
        // Every listed unit takes the damage as POISON with the FIRE attack type; a unit listed
        // twice is hit twice.
        for (int i = 0; i < unitList.Count; i++)
        {
            unitList[i].TakeDamage((int)eTheme.POISON, damage, TastyCastleObject.eAttackType.FIRE);
        }

        // otherObject is only reset in Init, so once a castle or boss enters it is hit on every
        // call until the zone is reused.
        if(otherObject != null)
            otherObject.TakeDamage((int)eTheme.POISON, damage, TastyCastleObject.eAttackType.FIRE, transform.position.y );
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY)
        {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            // The list holds whatever GetComponent returns, so each BT_ENEMY collider needs a
            // TastyCastleUnit.
            unitList.Add(unit);
        }
        if(collision.gameObject.name == "EnemyCastle" || collision.gameObject.name == "Boss")
        {
            otherObject = collision.GetComponent<TastyCastleOtherObject>();
            
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY)
        {
            TastyCastleUnit unit = collision.GetComponent<TastyCastleUnit>();
            unitList.Remove(unit);
        }
    }
}
