/*
 * Base health holder for castles and units. TakeDamage turns an attacker theme and amount into hp
 * loss, shows a floating damage number, and refreshes the castle hp bars by object name. GRAVITY
 * hits remove a share of max hp instead of the amount. Other themes pass through the range,
 * same-theme and theme-cycle multipliers. TakePoison runs a coroutine that deals damage once per
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class TastyCastleObject : MonoBehaviour
{
    public enum eAttackType { NONE = -1, HIT, SLASH, STING, BULLET, LIGHT, DARK, WATER, FIRE }

    protected Animation anim;

    public float hp;
    public float maxHp;

    public int theme;

    public int poisonCount;

    public Coroutine poisonRoutine;

    public IEnumerator PoisonImpl(float damage)
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // Poisoning stops once hp reaches zero, checked after each one-second wait and before
            // the tick.
            if (hp <= 0)
                break;

            TakeDamage((int)eTheme.POISON, damage);

            poisonCount++;

            // poisonCount starts at 0 and rises after each tick, so the loop ends after the fourth
            // tick.
            if (poisonCount > 3)
                break;
        }

        poisonRoutine = null;
    }

    public void TakePoison(float damage)
    {
        // Poisoning again while a routine runs only resets the count, giving four more ticks at
        // the first poison's damage.
        if (poisonRoutine == null)
        {
            poisonCount = 0;
            poisonRoutine = StartCoroutine(PoisonImpl(damage));
        }
        else
            poisonCount = 0;
    }

    public virtual void TakeDamage(int theme, float attackDamage, eAttackType attackType = eAttackType.NONE, float yPos = 0)
    {
        float calculatedDamage = attackDamage;

        if (theme == (int) eTheme.GRAVITY)
        {
            if(this.theme == (int) eTheme.POISON)
            {
                // Example: with a skill value of 20, a POISON-theme target loses 20% of maxHp,
                // that is 200 of 1000, whatever attackDamage is.
                hp -= maxHp * (DataManager.Instance.GetSkillCalculateValueByFloat(17) / 100);
            }
            else
            {
                if (gameObject.CompareTag("EnemyObject"))
                {
                    // ENEMYRANGE enemies lose the same share, and other enemies lose all of maxHp.
                    if(gameObject.layer == (int)eLayer.ENEMYRANGE)
                        hp -= maxHp * (DataManager.Instance.GetSkillCalculateValueByFloat(17) / 100 );
                    else
                        hp -= maxHp;
                }
                else if (gameObject.CompareTag("PlayerObject"))
                {
                    // Players lose maxHp reduced by the item percentage; an item value of 30 makes
                    // the loss 70% of maxHp. GRAVITY hits show no damage number.
                    hp -= maxHp * (1 - (DataManager.Instance.GetItemCalculateValue(42) / 100));
                }
            }
            
        }
        else
        {
            // 안개(range 유닛)일 때
            if (theme == (int)eTheme.POISON && gameObject.layer == (int)eLayer.ENEMYRANGE)
            {
                // These multipliers stack: POISON against a POISON-theme ENEMYRANGE target gives
                // 0.1 × 0.1 = 0.01 of the damage.
                calculatedDamage *= 0.1f;
            }

            // 같은색 일때 독 빼고
            if(this.theme == theme)
            {
                if (theme == (int)eTheme.POISON)
                    calculatedDamage *= 0.1f;
                else
                    calculatedDamage *= 0.5f;
            }

            // 양옆으로
            if ((this.theme == (int)eTheme.LIGHT && theme == (int)eTheme.DARK) ||
                (this.theme == (int)eTheme.DARK && theme == (int)eTheme.WATER) ||
                (this.theme == (int)eTheme.WATER && theme == (int)eTheme.FIRE) ||
                (this.theme == (int)eTheme.FIRE && theme == (int)eTheme.LIGHT)
                )
            {
                // Targets take 1.5× in a cycle: LIGHT from DARK, DARK from WATER, WATER from FIRE
                // and FIRE from LIGHT. For example, 100 FIRE damage to a WATER target becomes 150.
                calculatedDamage *= 1.5f;
            }

            // The number appears only if the target still had hp before this hit, and it shows the
            // multiplied amount. The object needs a SortingGroup for its sorting order.
            if(hp > 0)
            {
                GameObject damageImage = ObjectPool.Instance.GetHurtDamage();
                Vector3 damagePos = transform.position;

                // PLAYERRANGE units and bosses show the number 2 units higher, and player objects
                // shift it 0.4 to the left.
                if (gameObject.layer == (int)eLayer.PLAYERRANGE || gameObject.layer == (int)eLayer.BOSS)
                    damagePos.y += 2;

                if (gameObject.CompareTag("PlayerObject"))
                    damagePos.x -= 0.4f;

                damageImage.transform.position = damagePos;
                damageImage.GetComponent<HurtDamage>().Init(calculatedDamage,GetComponent<SortingGroup>().sortingOrder);
                
            }

            hp -= calculatedDamage;
        }

        // Only AllyCastle refreshes bar 0, and EnemyCastle or Boss refresh bar 1; the fraction
        // hp/maxHp can drop below zero.
        switch (name)
        {
            case "AllyCastle":
                EventManager.Instance.onRefreshHpBar(0, hp / maxHp);
                break;
            case "EnemyCastle":
            case "Boss":
                EventManager.Instance.onRefreshHpBar(1, hp / maxHp); 
                break;
        }
    }
}
