/*
 * Runs battle units of both sides: an id below 100 is an ally moving in +x, and 100 and up is an
 * enemy moving in -x. Init loads and scales stats from UnitData. Each frame, Update picks a target
 * with a circle cast along the lane, walks or chases, turns, and starts AttackImpl, which loops
 * the attack clip whose animation event calls the subclass Attack. isAttack, isTowerAttack and
 * isAttackMotion carry state between Update and AttackImpl, and lethal damage leads to Die.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using System.Collections;

public class TastyCastleUnit : TastyCastleObject
{    
    /// <summary>
    /// Below 100 marks an ally and 100 and up an enemy; this picks the target castle, stat scaling,
    /// movement direction, crit rolls and which EventManager effects apply.
    /// </summary>
    public int id;
    
    // Target
    public GameObject targetObject;
    /// <summary>
    /// Aim point when no unit is targeted. Init puts it 2 units ahead (x+2 for allies, x-2 for
    /// enemies), and Update later copies the target's position into it.
    /// </summary>
    public Vector3 targetVector;

    // Move
    public float moveSpeed;

    // Attack
    public float attackDelay;
    public float attackRange;
    public float attackDamage;
    private BoxCollider2D colliderBox;

    /// <summary>
    /// The opposing castle, chosen in Init and hit by the subclass Attack during a tower attack.
    /// </summary>
    public TastyCastleOtherObject targetOther;

    // State
    public bool isAttack;
    /// <summary>
    /// Set while no unit is targeted and the opposing castle is within attackRange + 1.
    /// </summary>
    public bool isTowerAttack;
    /// <summary>
    /// True for the whole AttackImpl loop; while set, Update neither adopts a new cast target nor
    /// switches into a tower attack.
    /// </summary>
    public bool isAttackMotion;

    /// <summary>
    /// isSlow is a brief slow from TakeSlow that lapses 0.5 s after the last call, timed by
    /// slowTime; attackSlowTime and reinforceTime time SlowImpl and ReinforceImpl.
    /// </summary>
    public bool isSlow;
    public float slowTime;
    public float attackSlowTime;
    public float reinforceTime;

    public bool isDie;

    /// <summary>
    /// Non-null while the attack loop runs; while it is set, Update neither moves the unit nor
    /// replays clip 0.
    /// </summary>
    public Coroutine attackRoutine;
    public Coroutine slowRoutine;
    public Coroutine reinforceRoutine;

    /// <summary>
    /// Filled in Awake in the Animation's state order: index 0 plays whenever no attack loop runs,
    /// 1 plays in AttackImpl and 2 in Die. More than three states would overrun the array.
    /// </summary>
    public string[] animationName = new string[3];
    /// <summary>
    /// Lane-facing y rotation per side: allies (side 0) use 180, which faces +x, and enemies use 0,
    /// which faces -x.
    /// </summary>
    private int[] facingAngles = new int[2] { 180, 0 };

    private void Awake()
    {
        anim = transform.GetComponent<Animation>();
        colliderBox = transform.GetComponent<BoxCollider2D>();

        int i = 0;
        foreach (AnimationState a in anim)
        {
            animationName[i] = a.name;
            i++;
        }

        // Every unit listens to these global events, so one onReturn sends all active units back
        // to the pool.
        EventManager.Instance.onReturn += ReturnUnit;
        EventManager.Instance.onHpHeal += HealUnit;
        EventManager.Instance.onHpDecrease += DecreaseUnitHp;
        EventManager.Instance.onReinforce += ReinforceUnit;
    }

    public virtual void Init(int id)
    {
        // DieReset runs first so a reused unit drops its old target, flags and poison state; the
        // collider is re-enabled because death turned it off.
        DieReset();
        this.id = id;

        colliderBox.enabled = true;

        UnitData unit = DataManager.Instance.GetUnitData(id);

        theme = unit.theme;

        maxHp = unit.hp;
        attackDamage = unit.attack_damage;
        attackRange = unit.range;
        attackDelay = unit.attack_speed;
        moveSpeed = unit.move_speed;
        int unitDir = 2;

        // Allies target arrObject[1] when onBySynevan returns true and the scene's EnemyCastle
        // otherwise. Their damage and HP scale by 1 + the theme's upgrade status, so 0.2 gives ×
        // 1.2.
        if (id < 100)
        {
            if (EventManager.Instance.onBySynevan.Invoke())
            {
                targetOther = transform.root.GetComponent<GameLauncher>().arrObject[1];
            }
            else
            {
                targetOther = transform.root.Find("OutCastle").Find("Map").Find("EnemyCastle").GetComponent<TastyCastleOtherObject>();
            }

            attackDamage *= (1 + DataManager.Instance.GetAllyUnitUpgradeStatus(theme));
            maxHp *= (1 + DataManager.Instance.GetAllyUnitUpgradeStatus(theme));
        }
        else
        {
            targetOther = transform.root.Find("OutCastle").Find("Map").Find("AllyCastle").GetComponent<TastyCastleOtherObject>();
            // Enemies gain 10% damage and HP per stage past the first: stage 5 gives × 1.4, and
            // stage 1 leaves them unchanged.
            int stageCount = EventManager.Instance.onGetStageCount.Invoke();
            attackDamage *= (1 + (stageCount - 1) * 0.1f);
            maxHp *= (1 + (stageCount - 1) * 0.1f);
            unitDir *= -1;
        }

        hp = maxHp;
        targetVector = new Vector3(transform.position.x + unitDir, transform.position.y, 0);
    }

    private void DieReset()
    {
        targetObject = null;
        isAttack = false;
        isAttackMotion = false;
        isTowerAttack = false;
        isDie = false;

        slowRoutine = null;
        reinforceRoutine = null;
        poisonCount = 3;
        if (poisonRoutine != null) StopCoroutine(poisonRoutine);
        poisonRoutine = null;
        attackRoutine = null;

        // All three clips are posed at their first frame so a reused unit shows no leftover death
        // or attack pose.
        UnitAnimationReset(0);
        UnitAnimationReset(1);
        UnitAnimationReset(2);
    }

    protected virtual void Update()
    {
        if (!isDie)
        {
            // Lower units draw in front: y 1.5 gives order -150, and y -1 gives 100.
            GetComponent<SortingGroup>().sortingOrder = (int)(transform.position.y * -100);
            // The defaults describe an enemy (side 1, moving -x, casting against layer 9), and the
            // id check below switches them for allies. Units with a range of 4 or more also cast
            // against the opposing range layer.
            int side = 1;
            int dir = -1;
            int layerMask = 1 << 9;

            if (attackRange >= 4)
            {
                layerMask += (1 << (int)eLayer.PLAYERRANGE);
            }

            if (id < 100)
            {
                side = 0;
                dir = 1;
                layerMask = 1 << (int)eLayer.BT_ENEMY;

                if (attackRange >= 4)
                {
                    layerMask += (1 << (int)eLayer.ENEMYRANGE);
                }
            }

            if (targetObject == null)
            {
                // Tower check: an ally with range 2 at x 10 and the enemy castle at x 13 gives 13
                // - 10 = 3 ≤ 3, so it enters a tower attack, unless it is mid-swing.
                if ((id < 100) && (transform.root.GetComponent<GameLauncher>().arrObject[1].transform.position.x - transform.position.x <= attackRange + 1) && (transform.localPosition.x > -3.72f)
                    || (id >= 100) && (transform.position.x - transform.root.GetComponent<GameLauncher>().arrObject[0].transform.position.x <= attackRange + 1))
                {
                    if (!isAttackMotion)
                    {
                        isTowerAttack = true;
                    }
                }
                else
                {
                    // Out of castle reach: walk along the lane, only between attack loops, at 1.5
                    // × moveSpeed or 0.7 × when slowed.
                    isTowerAttack = false;

                    if (attackRoutine == null)
                    {
                        if (transform.eulerAngles.y != facingAngles[side])
                        {
                            transform.eulerAngles = new Vector3(0, facingAngles[side], 0);
                        }

                        if (isSlow)
                        {
                            transform.position += Vector3.right * dir * moveSpeed * Time.deltaTime * 0.7f;
                        }
                        else
                        {
                            transform.position += Vector3.right * dir * moveSpeed * Time.deltaTime * 1.5f;
                        }
                    }
                }

                // With no target unit, isAttack stays false, so tower attacks run on isTowerAttack
                // alone.
                isAttack = false;

                // Casting happens only inside the lane bounds, and a hit is adopted only if it is
                // also inside them and no swing is in progress.
                if (tag.Equals("PlayerObject") && transform.localPosition.x >= -3.72f || tag.Equals("EnemyObject") && transform.localPosition.x <= 16.41f)
                {
                    // Sweeps a radius-3 circle ahead for attackRange + 3 units, for example 5
                    // units at range 2.
                    RaycastHit2D castHit = Physics2D.CircleCast(transform.position, 3.0f, Vector2.right * dir, attackRange + 3.0f, layerMask);

                    if (castHit)
                    {
                        if (!isAttackMotion)
                        {
                            if (castHit.transform.tag.Equals("PlayerObject") && castHit.transform.localPosition.x >= -3.72f || castHit.transform.tag.Equals("EnemyObject") && castHit.transform.localPosition.x <= 16.41f)
                            {
                                targetObject = castHit.transform.gameObject;
                                isTowerAttack = false;
                            }
                        }
                    }
                }
            }
            else
            {
                targetVector = targetObject.transform.position;

                if (targetObject.layer == (int)eLayer.PLAYERRANGE || targetObject.layer == (int)eLayer.ENEMYRANGE)
                {
                    targetVector.y += 2;
                }

                // Out of range: chase straight at the target between attack loops. Past range + 1
                // the target is dropped once it is behind, meaning an ally is already right of it
                // or an enemy left of it.
                if (Vector2.Distance(transform.position, targetObject.transform.position) > this.attackRange)
                {
                    isAttack = false;

                    if (attackRoutine == null)
                    {
                        if (isSlow)
                        {
                            transform.position += (targetObject.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime * 0.7f;
                        }
                        else
                        {
                            transform.position += (targetObject.transform.position - transform.position).normalized * moveSpeed * Time.deltaTime * 1.5f;
                        }
                    }

                    if (Vector2.Distance(transform.position, targetObject.transform.position) > this.attackRange + 1)
                    {
                        if (side == 0)
                        {
                            if (transform.position.x > targetObject.transform.position.x)
                            {
                                targetObject = null;
                            }
                        }
                        else if (transform.position.x < targetObject.transform.position.x)
                        {
                            targetObject = null;
                        }
                    }
                }
                else
                {
                    if (!isAttackMotion)
                    {
                        isAttack = true;
                    }
                }

                // For both sides, y 180 faces a target to the right and 0 faces one to the left.
                if (targetObject != null)
                {
                    if (side == 0)
                    {
                        if (targetObject.transform.position.x < transform.position.x)
                        {
                            transform.eulerAngles = new Vector3(0, 0, 0);
                        }
                        else
                        {
                            transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                    }
                    else
                    {
                        if (targetObject.transform.position.x > transform.position.x)
                        {
                            transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                        else
                        {
                            transform.eulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                }
            }

            if (targetObject != null)
            {
                // Targets that were deactivated or have died are dropped so the cast can find a
                // new one.
                if (targetObject.activeSelf == false || targetObject.GetComponent<TastyCastleUnit>().isDie)
                {
                    targetObject = null;
                }
            }

            if (attackRoutine == null)
            {
                anim.Play(animationName[0]);
            }

            if (isAttack || isTowerAttack)
            {
                if (attackRoutine == null)
                {
                    attackRoutine = StartCoroutine(AttackImpl());
                }
            }

            if (isTowerAttack)
            {
                if (transform.eulerAngles.y != facingAngles[side])
                {
                    transform.eulerAngles = new Vector3(0, facingAngles[side], 0);
                }
            }

            // Each TakeSlow resets slowTime, so the slow ends 0.5 s after the last one.
            if (isSlow)
            {
                slowTime += Time.deltaTime;
                if (slowTime > 0.5f)
                {
                    isSlow = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Plays the attack clip every attackDelay seconds until isAttack is false at the end of a
    /// cycle. The subclass Attack() runs from the attack clip's animation event.
    /// </summary>
    public IEnumerator AttackImpl()
    {
        isAttackMotion = true;

        UnitAnimationReset(0);

        while (true)
        {
            if (!isDie)
            {
                anim.Play(animationName[1]);
            }
            // One cycle runs per attackDelay. In a tower attack isAttack is false, so the loop
            // ends after one cycle and Update restarts it the next frame; between cycles, a cast
            // can pick up a unit instead.
            yield return new WaitForSeconds(attackDelay);

            if (!isAttack)
            {
                isAttackMotion = false;
                break;
            }
        }

        StopCoroutine(attackRoutine);

        attackRoutine = null;
    }

    public IEnumerator SlowImpl(float time)
    {
        // × 0.8 now and × 1.25 at the end return the speed to its start: 5 becomes 4, then 5
        // again.
        moveSpeed *= 0.8f;
        attackSlowTime = 0;
        while (true)
        {
            attackSlowTime += Time.deltaTime;
            if (attackSlowTime >= time)
            {
                moveSpeed *= 1.25f;
                break;
            }

            yield return null;
        }

        attackSlowTime = 0;
        slowRoutine = null;
    }

    public void AttackSlow(float time)
    {
        if (slowRoutine == null)
        {
            // A second slow while one runs restarts its timer instead of stacking.
            slowRoutine = StartCoroutine(SlowImpl(time));
        }
        else
        {
            attackSlowTime = 0;
        }
    }
    
    public void HealUnit(int value)
    {
        if (hp > 0)
        {
            if (id < 100)
            {
                // Adds value percent of maxHp, e.g. +20 for value 10 at maxHp 200. The total may
                // exceed maxHp up to a cap set by item 33's value.
                hp += (maxHp / 100) * value;
                if (hp > (maxHp * (1 + DataManager.Instance.GetItemCalculateValue(33) / 100)))
                {
                    hp = maxHp * (1 + DataManager.Instance.GetItemCalculateValue(33) / 100);
                }
            }
        }
    }

    public void ReinforceUnit(int value, float speedValue)
    {
        if (id < 100)
        {
            if (gameObject.activeSelf)
            {
                // One buff runs at a time; a repeat resets its 10 s timer instead of stacking.
                if (reinforceRoutine == null)
                {
                    reinforceRoutine = StartCoroutine(ReinforceImpl(value, speedValue));
                }
                else
                {
                    reinforceTime = 0;
                }
            }
        }
    }

    public IEnumerator ReinforceImpl(int value, float speedValue)
    {
        float originalDamage = attackDamage;
        float originalAttackDelay = attackDelay;

        // Example: damage 50 with value 20 becomes 60, and a delay of 1.0 with speedValue 25
        // becomes 0.75.
        attackDamage *= (1 + (float)value / 100);
        attackDelay *= (1 - speedValue / 100);

        reinforceTime = 0;
        while (true)
        {
            reinforceTime += Time.deltaTime;
            if (reinforceTime >= 10)
            {
                // Restores the saved values, so any other change to these stats during the 10 s is
                // overwritten.
                attackDamage = originalDamage;
                attackDelay = originalAttackDelay;
                break;
            }
            yield return null;
        }

        reinforceTime = 0;
        reinforceRoutine = null;
    }

    public void DecreaseUnitHp(int value)
    {
        if (id >= 100)
        {
            if (hp > 0)
            {
                // Removes value percent of the current HP, e.g. 300 with value 10 becomes 270.
                // Below a value of 100 it cannot reach 0, and Die is not called here.
                hp -= (hp / 100) * value;
            }
        }
    }

    public void TakeSlow()
    {
        if (!isSlow)
        {
            isSlow = true;
        }

        slowTime = 0;
    }

    public void TakeAgro(TastyCastleUnit unit)
    {
        if (unit.gameObject.activeSelf)
        {
            // Only units at local x 23.41 or less accept the forced target.
            if (transform.localPosition.x <= 23.41f)
            {
                targetObject = unit.gameObject;
            }
        }
    }

    public override void TakeDamage(int theme, float attackDamage, eAttackType attackType = eAttackType.NONE, float yPos = 0f)
    {
        if (!isDie)
        {
            base.TakeDamage(theme, attackDamage, attackType, yPos);

            if (attackType != eAttackType.NONE)
            {
                int type = (int)attackType;
                Vector3 hitPos = transform.position;

                // The hit effect sits 2 units higher on range-layer units and is jittered by up to
                // 0.1 on each axis.
                if (gameObject.layer == (int)eLayer.PLAYERRANGE || gameObject.layer == (int)eLayer.ENEMYRANGE)
                {
                    hitPos.y += 2;
                }

                hitPos.x += UnityEngine.Random.Range(-0.1f, 0.1f);
                hitPos.y += UnityEngine.Random.Range(-0.1f, 0.1f);
                GameObject hit = ObjectPool.Instance.GetHitEffect(type);
                hit.transform.position = hitPos;
            }
        }

        // Checked after the damage, so the first hit that takes HP to 0 or below calls Die once.
        // isDie and the disabled collider then keep the unit out of further hits and casts.
        if (hp <= 0)
        {
            if (!isDie)
            {
                isDie = true;
                colliderBox.enabled = false;

                Die();
            }
        }
    }

    public void TakeInstantKill(float percent)
    {
        // Kills with about percent chance: a percent of 15 succeeds on roughly 15 of every 100
        // rolls.
        float roll = UnityEngine.Random.Range(0.01f, 100.01f);

        if (roll <= percent)
        {
            if (isDie == false)
            {
                isDie = true;
                colliderBox.enabled = false;

                Die();
            }
        }
    }

    public void Die()
    {
        if (id >= 100)
        {
            transform.root.GetComponent<GameLauncher>().killCount++;
        }

        // The attack clip and clip 0 are posed at their first frame before the death clip plays;
        // the unit is not returned to the pool here.
        UnitAnimationReset(1);
        UnitAnimationReset(0);

        anim.Play(animationName[2]);
    }
    public void UnitAnimationReset(int i)
    {
        anim.Play(animationName[i]);
        anim.Stop();
        anim[animationName[i]].enabled = true;
        anim.Sample();
        anim[animationName[i]].enabled = false;
    }

    public void ReturnUnit()
    {
        if (gameObject.activeSelf)
        {
            ObjectPool.Instance.ReturnObject(gameObject);
        }
    }

    public float CalculateCriticalDamage()
    {
        float damage = attackDamage;

        if (id < 100)
        {
            // Random.Range with ints excludes 101 and gives 1 to 100, so a rate of 25 gives 1.5 ×
            // damage on 25% of ally attacks; enemies get no roll.
            if (UnityEngine.Random.Range(1, 101) <= DataManager.Instance.GetCritacalRate())
            {
                damage *= 1.5f;
            }
        }

        return damage;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == transform.tag)
        {
            if (targetObject == null)
            {
                if (!isAttackMotion)
                {
                    // Same-side units closer than 0.25 push apart at 0.2 × moveSpeed, but only
                    // while walking with no target and no swing.
                    if (Vector2.Distance(transform.position, collision.transform.position) < 0.25f)
                    {
                        transform.position += (transform.position - collision.transform.position).normalized * Time.deltaTime * moveSpeed * 0.2f;
                    }
                }
            }
        }
    }
}
