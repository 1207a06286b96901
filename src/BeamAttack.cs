/*
 * Pooled beam that draws a line from beamPosition to a target point for 0.1 seconds, then returns
 * to the pool. It damages, with attack type LIGHT, every EnemyObject its ray crosses, each at the
 * y of its own hit point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeamAttack : SpecialAttack
{
    LineRenderer line;
    Vector3 beamPosition;
    Vector3 targetVector;
    Coroutine beamRoutine;
    float attackDamage;
    float range;

    public void Init(int theme, Vector3 beamPosition, Vector3 target, float damage, float range, int layer)
    {
        beamRoutine = null;
        this.theme = theme;
        this.beamPosition = beamPosition;
        this.range = range;
        this.attackDamage = damage;
        targetVector = target;
        // Targets on the ENEMYRANGE layer are aimed 2 units higher.
        if(layer == (int)eLayer.ENEMYRANGE)
        {
            targetVector.y += 2f;
        }

        line = transform.GetComponent<LineRenderer>();
        line.enabled = false;
        // The coroutine runs synchronously up to its first yield, so the line disabled just above
        // is re-enabled and all damage is dealt within this Init call.
        beamRoutine = StartCoroutine(Beam(targetVector));
    }

    /// <summary>
    /// 광선 효과 연출 및 공격 코루틴 함수
    /// </summary>
    /// <param name="targetVector"></param>
    /// <returns></returns>
    public IEnumerator Beam(Vector3 targetVector)
    {
        // The ray length is the distance to the target point, so only colliders on that segment
        // are hit, each once.
        RaycastHit2D[] hit = Physics2D.RaycastAll(beamPosition, Vector3.Normalize(targetVector - beamPosition) * Vector3.Distance(targetVector, beamPosition), Vector3.Distance(targetVector, beamPosition));
        line.enabled = true;
        line.SetPosition(0, beamPosition);
        line.SetPosition(1, targetVector);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].transform.CompareTag("EnemyObject"))
            {
                hit[i].transform.GetComponent<TastyCastleObject>().TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.LIGHT, hit[i].point.y);
            }
        }

        // 광선이 유지되는 지속 시간
        yield return new WaitForSeconds(0.1f);
        StopCoroutine(beamRoutine);
        ReturnObject();
    }
}
