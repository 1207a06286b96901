/*
 * Ranged unit that spawns a pooled beam effect and initialises it to run from a child anchor to an
 * end point. The end point is the target object, then the tower target, then a fallback vector, in
 * that priority. After base initialisation it widens its range by an item value.
 */
using UnityEngine;

public class ForestGaudian : TastyCastleUnit
{
    GameObject beamPosition;
    // Use this for initialization
    void Start()
    {
        // Set once in Start. A missing BeamPosition child makes Find return null and this line
        // throw, and every Attack reads this field.
        beamPosition = transform.Find("BeamPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Runs after base.Init so that it scales the freshly set attackRange.
        attackRange = attackRange * (1 + DataManager.Instance.GetItemCalculateValue(31) / 100);
    }

    public void Attack()
    {
        if (targetObject != null)
        {
            // Fetched from the Splash pool, but read as a BeamAttack component.
            BeamAttack beam = ObjectPool.Instance.GetSpecialAttack("Splash", 5, targetObject.transform.position).GetComponent<BeamAttack>();
            // Arguments run start position, end position, critical-rolled damage, range and the
            // target's layer.
            beam.Init(theme, beamPosition.transform.position, targetObject.transform.position, CalculateCriticalDamage(), attackRange, targetObject.layer);
            EventManager.Instance.onPlaySound(61);

        }
        else if (isTowerAttack == true)
        {
            BeamAttack beam = ObjectPool.Instance.GetSpecialAttack("Splash", 5, targetOther.transform.position).GetComponent<BeamAttack>();
            // Unlike most tower branches in these units, this one passes the tower target's own
            // layer instead of 0.
            beam.Init(theme, beamPosition.transform.position, targetOther.transform.position, CalculateCriticalDamage(), attackRange, targetOther.gameObject.layer);
            EventManager.Instance.onPlaySound(61);
        }
        else
        {
            BeamAttack beam = ObjectPool.Instance.GetSpecialAttack("Splash", 5, targetOther.transform.position).GetComponent<BeamAttack>();
            // The fallback ends at targetVector and passes layer 0.
            beam.Init(theme, beamPosition.transform.position, targetVector, CalculateCriticalDamage(), attackRange, 0);
            EventManager.Instance.onPlaySound(61);
        }
    }
}
